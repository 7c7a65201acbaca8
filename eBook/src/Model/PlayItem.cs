/*
 * Holds one play entry as a mutable data object. It has five public properties, and each reads and
 * writes its own private field with no checks or side effects, so callers can assign them in any
 * order.
 */
namespace eBook.Model
{
    public class PlayItem
    {
        private string _identifier;
        
        private string _volumn;
        
        /// <summary>
        /// Defaults to 0 until set, and any int, including a negative one, is stored as given.
        /// </summary>
        private int _delay;
        
        private string _audioPathName;
        
        /// <summary>
        /// Stays null until assigned, and the setter accepts null.
        /// </summary>
        private AdditionalFileObject _additionalFile;

        public string Identifier
        {
            get
            {
                return this._identifier;
            }

            set
            {
                this._identifier = value;
            }
        }

        public string Volumn
        {
            get
            {
                return this._volumn;
            }

            set
            {
                this._volumn = value;
            }
        }

        public int Delay
        {
            get
            {
                return this._delay;
            }

            set
            {
                this._delay = value;
            }
        }

        public string AudioPathName
        {
            get
            {
                return this._audioPathName;
            }

            set
            {
                this._audioPathName = value;
            }
        }

        public AdditionalFileObject AdditionalFile
        {
            get
            {
                return this._additionalFile;
            }

            set
            {
                this._additionalFile = value;
            }
        }
    }
}
