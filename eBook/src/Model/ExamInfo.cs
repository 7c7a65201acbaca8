/*
 * Holds an exam's settings, filled from an XML element or set by hand, with 0, false, an empty
 * string or an empty list for anything not supplied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using eBook.Utility;

namespace eBook.Model
{
    public class ExamInfo
    {
        #region Property
        /// <summary>
        /// Default formatter type name; the XML constructor leaves it unchanged.
        /// </summary>
        private string _formatterType = "Dorsatro.Project.ExamInfoFormatter";
        public string FormatterType
        {
            get { return _formatterType; }

            set { _formatterType = value; }
        }

        private string _identifier = "";
        public string Identifier
        {
            get { return _identifier; }

            set { _identifier = value; }
        }

        private bool _isExam = false;
        public bool IsExam
        {
            get { return _isExam; }

            set { _isExam = value; }
        }

        private int _quizSliceCount = 0;
        public int QuizSliceCount
        {
            get { return _quizSliceCount; }

            set { _quizSliceCount = value; }
        }

        private int _groupCount = 0;
        public int GroupCount
        {
            get { return _groupCount; }

            set { _groupCount = value; }
        }

        private double _totalScore = 0;
        public double TotalScore
        {
            get { return _totalScore; }

            set { _totalScore = value; }
        }

        /// <summary>
        /// Zero-based quiz indices; the list starts empty and only the XML constructor fills it.
        /// </summary>
        private List<int> _randomQuizRange = new List<int>();
        public List<int> RandomQuizRange
        {
            get { return _randomQuizRange; }
            set { _randomQuizRange = value; }
        }

        private int _randomQuizCount = 0;
        public int RandomQuizCount
        {
            get { return _randomQuizCount; }
            set { _randomQuizCount = value; }
        }


        #endregion

        public ExamInfo()
        {
        }

        /// <summary>
        /// Each numeric value is parsed with TryParse straight into its backing field, so a missing
        /// or malformed value leaves 0.
        /// </summary>
        public ExamInfo(XElement element)
        {
            Identifier = Data.GetSpecifiedXMLnodeValue(element, "Identifier");
            // IsExam is true only for the exact text "1".
            _isExam = Data.GetSpecifiedXMLnodeValue(element, "IsExam").Equals("1");
            int.TryParse(Data.GetSpecifiedXMLnodeValue(element, "QuizSliceCount"),out _quizSliceCount);
            int.TryParse(Data.GetSpecifiedXMLnodeValue(element, "GroupCount"), out _groupCount);
            double.TryParse(Data.GetSpecifiedXMLnodeValue(element, "TotalScore"), out _totalScore);
            int.TryParse(Data.GetSpecifiedXMLnodeValue(element, "RandomQuizCount"), out _randomQuizCount);
            // The range is a comma-separated list of 1-based quiz numbers stored 0-based, e.g.
            // "1,3,5" gives 0, 2, 4; an entry that fails to parse becomes -1.
            if(Data.GetSpecifiedXMLnodeValue(element, "RandomQuizRange")!=null)
            if (Data.GetSpecifiedXMLnodeValue(element, "RandomQuizRange") != "")
            {
                List<string> stringList = Data.GetSpecifiedXMLnodeValue(element, "RandomQuizRange").Split(',').ToList<string>();
                 int intTemp;
                foreach (string st in stringList)
                {
                    intTemp = 0;
                    int.TryParse(st, out intTemp);
                    _randomQuizRange.Add(intTemp - 1);
                }
            }

        }
    }
}
