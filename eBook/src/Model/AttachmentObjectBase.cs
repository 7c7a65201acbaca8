/*
 * Base for attachment widgets on the whiteboard. Its constructor builds a Grid holding a Canvas
 * with three buttons and adds the Grid to the object's children; subclasses then size, style, wire
 * and position those parts. Because the base constructor runs first, the buttons and container
 * already exist when a subclass constructor runs.
 */
using System;
using System.Windows.Controls;

namespace eBook.Model
{
    public class AttachmentObjectBase : WhiteboardObjectBase
    {
        #region event

        public EventHandler OnAttachmentEventCloseEvent;
        public EventHandler OnAttachmentEventClickEvent;

        #endregion

        #region variable

        protected string _ObjectType;
        protected Button _BtnClose;
        protected Button _Btn1;
        protected Button _Btn2;
        protected Canvas _Container;
        protected Grid _LayoutRoot;
        protected StackPanel _Panel;
        protected Image _Icon;
        #endregion

        #region property

        public virtual string ObjectType { get { return _ObjectType; } set { _ObjectType = value; } }
        public virtual Button BtnClose { get { return _BtnClose; } set { _BtnClose = value; } }
        public virtual Button Btn1 { get { return _Btn1; } set { _Btn1 = value; } }
        public virtual Button Btn2 { get { return _Btn2; } set { _Btn2 = value; } }
        public virtual Canvas Container { get { return _Container; } set { _Container = value; } }

        #endregion



        public AttachmentObjectBase()
            : base()
        {
            Initial();
        }

        private void Initial()
        {
            _LayoutRoot = new Grid();
            _Container = new Canvas();
            _LayoutRoot.Children.Add(_Container);

            _BtnClose = new Button();
            _Container.Children.Add(_BtnClose);

            _Btn1 = new Button();
            _Container.Children.Add(_Btn1);

            _Btn2 = new Button();
            _Container.Children.Add(_Btn2);

            this.Children.Add(_LayoutRoot);
        }
         

        /// <summary>
        /// Not attached to any button here; a subclass hooks it to a Click event so that pressing
        /// the close button raises OnAttachmentEventCloseEvent with this object as sender.
        /// </summary>
        protected void BtnClose_Click(object sender, EventArgs e)
        {
            if (OnAttachmentEventCloseEvent != null)
            {
                OnAttachmentEventCloseEvent(this, EventArgs.Empty);
            }
        }

        

        #region virtual method

        /// <summary>
        /// Empty by default; subclasses override it to place the buttons and content inside the
        /// container.
        /// </summary>
        public virtual void AdjustCoordinate()
        {
            
        }

        #endregion
    }
}
