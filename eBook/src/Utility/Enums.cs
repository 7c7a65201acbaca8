/*
 * Holds the enumerations shared across the reader: quiz kinds, answer choices, answer modes and
 * user roles.
 */
using System.Windows;
using System.Windows.Interactivity;
namespace eBook.Utility
{
    public class Enums
    {
        public enum QuizType
        {
            Default,    
            OX,                
            SingleChoice,      
            MultipleChoice,    
            ShortAnswer,  
            OriginalView
        }

        public enum AnswerOption
        {
            /// <summary>
            /// The numbering starts at 1, so a value of 0 matches no option.
            /// </summary>
            A = 1,
            B = 2,
            C = 3,
            D = 4,
            E = 5,
            F = 6,
            O = 7,
            X = 8
        }

        public enum AnswerMode
        {
            Normal = 1,
            RemoteControl = 2
        }

        public enum UserRole : int
        {
            /// <summary>
            /// -1 marks a role that could not be determined, which keeps it apart from every real
            /// role.
            /// </summary>
            Unknow = -1,
            Student = 1,
            Teacher = 2,
            SchoolManager = 3,          
            SystemManager = 4
        }
    }
}
