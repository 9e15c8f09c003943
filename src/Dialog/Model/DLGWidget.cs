using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using com.quavanex.alsavel.codegen.Infra.Interfaces.ComponentModel;
using com.quavanex.alsavel.codegen.Dialog.Model.ComponentModel;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// A widget of a designed dialog: an instance of a CATDlg component, placed in its parent container's grid.
    /// A widget without component (WidgetType null) is the void placeholder of a moved or resized widget.
    /// </summary>
    public class DLGWidget : VSDComponent
    {
        #region Members

        private string _name = null;
        private string _title = null;
        private bool _enabled = true;
        private bool _visible = true;
        private string _widgetType = null;
        /// <summary>
        /// Stays DesignedWidget until a ComponentDescriptor is given.
        /// </summary>
        private DLGBehaviorType _behavior = DLGBehaviorType.DesignedWidget;
        private DLGComponentDescriptor _componentDescriptor = null;
        private DLGContainer _parentContainer = null;
        private DLGDesignModel _designModel = null;
        private DLGGridLayoutData _layoutData = new DLGGridLayoutData();
        private Rectangle _drawingPosition = Rectangle.Empty;
        private Size _minimalSize = Size.Empty;
        private Size _preferredSize = Size.Empty;
        private Image _iconNormal = null;
        private string _iconName = null;
        private string _iconPath = null;
        private string _help = null;
        private string _shortHelp = null;
        private string _longHelp = null;
        /// <summary>
        /// GetEventProperties hands this same dictionary to every callback property it creates.
        /// </summary>
        private Dictionary<string, string> _callbacks = new Dictionary<string, string>();

        // horizontal and vertical space between a widget and its grid cell
        internal const int CellPadding = 3;

        #endregion

        #region Designable properties

        [Category("Design"), Description("The name of the widget, its member name in the generated code.")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [Category("Resources"), Description("The text shown by the widget.")]
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        [Category("Resources")]
        public string Help
        {
            get { return _help; }
            set { _help = value; }
        }

        [Category("Resources")]
        public string ShortHelp
        {
            get { return _shortHelp; }
            set { _shortHelp = value; }
        }

        [Category("Resources")]
        public string LongHelp
        {
            get { return _longHelp; }
            set { _longHelp = value; }
        }

        [Category("State")]
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        [Category("State")]
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        #endregion

        #region Component

        /// <summary>
        /// The component class, e.g. "CATDlgPushButton".
        /// </summary>
        [Browsable(false)]
        public string WidgetType
        {
            get { return _widgetType; }
        }

        [Browsable(false)]
        public string Type
        {
            // Same value as WidgetType.
            get { return _widgetType; }
        }

        [Browsable(false)]
        public DLGBehaviorType Behavior
        {
            get { return _behavior; }
        }

        [Browsable(false)]
        public DLGComponentDescriptor ComponentDescriptor
        {
            get { return _componentDescriptor; }
            set
            {
                _componentDescriptor = value;
                // The value must not be null. WidgetType and Behavior are only set here, from the
                // descriptor.
                _widgetType = value.ClassName;
                _behavior = value.Behavior.Model;
            }
        }

        object VSDComponent.ComponentDescriptor
        {
            get { return _componentDescriptor; }
        }

        /// <summary>
        /// The name of the icon the widget shows (CATRsc Icon.Normal), designable on the widgets that draw one.
        /// </summary>
        [Browsable(false)]
        public virtual string IconName
        {
            get { return _iconName; }
            set { _iconName = value; }
        }

        /// <summary>
        /// The image of the icon: its .bmp in the workspace's icons folder, null while there is none.
        /// </summary>
        [Browsable(false)]
        public Image IconNormal
        {
            get
            {
                string path = null;
                // Recomputed on each get. Without an icon name, a design model or a controller,
                // the path is null.
                if (!string.IsNullOrEmpty(_iconName) && _designModel != null && _designModel.DialogModel.ResourceFilesController != null)
                    path = _designModel.DialogModel.ResourceFilesController.GetIconPath(_iconName);
                // A new path (icon renamed, resource directory moved) drops and disposes the
                // cached image.
                if (path != _iconPath)
                {
                    _iconPath = path;
                    if (_iconNormal != null)
                        _iconNormal.Dispose();
                    _iconNormal = null;
                }
                // While the file is missing the image stays null and is checked again on the next
                // get.
                if (_iconNormal == null && path != null && File.Exists(path))
                {
                    // Copied into a new Bitmap because Image.FromFile keeps the file locked until
                    // the image is disposed.
                    using (Image image = Image.FromFile(path))
                        _iconNormal = new Bitmap(image);
                }
                return _iconNormal;
            }
        }

        [Browsable(false)]
        public virtual bool IsContainer
        {
            get { return false; }
        }

        [Browsable(false)]
        public virtual bool IsLayoutContainer
        {
            get { return false; }
        }

        [Browsable(false)]
        public virtual bool IsMenuContainer
        {
            get { return false; }
        }

        /// <summary>
        /// Whether a new widget of this kind, one cell wide, is attached to the right of its cell.
        /// </summary>
        [Browsable(false)]
        public virtual bool CreateAttachedToRight
        {
            get { return false; }
        }

        [Browsable(false)]
        public virtual bool CreateAttachedToBottom
        {
            get { return false; }
        }

        /// <summary>
        /// The design the widget is registered in, null while it is not.
        /// </summary>
        internal DLGDesignModel DesignModel
        {
            get { return _designModel; }
            set { _designModel = value; }
        }

        #endregion

        #region Layout

        [Browsable(false)]
        public DLGContainer ParentContainer
        {
            get { return _parentContainer; }
            internal set { _parentContainer = value; }
        }

        [Browsable(false)]
        public DLGGridLayoutData LayoutData
        {
            get { return _layoutData; }
        }

        [Browsable(false)]
        public DLGGridLayoutConstraint LayoutConstraint
        {
            get { return _layoutData.LayoutConstraint; }
            set { _layoutData.LayoutConstraint = value; }
        }

        [Browsable(false)]
        public DLGGridLayoutConstraint DrawingConstraint
        {
            get { return _layoutData.DrawingConstraint; }
            set { _layoutData.DrawingConstraint = value; }
        }

        /// <summary>
        /// The constraint of a widget placed in a grid, null for the others.
        /// </summary>
        [Browsable(false)]
        public DLGGridLayoutConstraint GridLayoutConstraint
        {
            get
            {
                // LayoutConstraint always exists, but it only counts inside a layout container.
                if (_parentContainer == null || !_parentContainer.IsLayoutContainer)
                    return null;
                return _layoutData.LayoutConstraint;
            }
        }

        /// <summary>
        /// Where the widget is drawn on the drawing surface.
        /// </summary>
        [Browsable(false)]
        public Rectangle DrawingPosition
        {
            get { return _drawingPosition; }
            set { _drawingPosition = value; }
        }

        /// <summary>
        /// Where the widget and what it shows beside itself (an opened menu) are drawn.
        /// </summary>
        [Browsable(false)]
        public virtual Rectangle FullDrawingPosition
        {
            get { return _drawingPosition; }
        }

        [Browsable(false)]
        public Size CurrentSize
        {
            get { return _drawingPosition.Size; }
        }

        /// <summary>
        /// The size the layout gives the widget at least.
        /// </summary>
        public void SetMinimalSize(Size iSize)
        {
            _minimalSize = iSize;
        }

        /// <summary>
        /// The size computed by the last Measure.
        /// </summary>
        internal Size PreferredSize
        {
            get { return _preferredSize; }
        }

        /// <summary>
        /// Computes the size the widget needs (its children first for a container).
        /// </summary>
        internal Size Measure()
        {
            Size size = ComputeSize();
            // The minimal size is a floor per dimension. For example, computed 100x22 with a
            // minimal 120x0 gives 120x22. Size.Empty has no effect.
            _preferredSize = new Size(Math.Max(size.Width, _minimalSize.Width), Math.Max(size.Height, _minimalSize.Height));
            return _preferredSize;
        }

        /// <summary>
        /// Places the widget (and a container's children) at iBounds; iDepth orders the drawing.
        /// </summary>
        internal virtual void Arrange(Rectangle iBounds, int iDepth)
        {
            _drawingPosition = iBounds;
            _layoutData.Priority = iDepth;
        }

        protected virtual Size ComputeSize()
        {
            // A placeholder without a component takes no space.
            if (_widgetType == null)
                return Size.Empty;
            switch (_behavior)
            {
                case DLGBehaviorType.ListBox:
                    return new Size(100, 80);
                case DLGBehaviorType.Combo:
                    return new Size(100, 21);
                default:
                    // Width is the text width plus 16, but at least 100. For example, a text 120
                    // pixels wide gives 136x22, and an empty title gives 100x22.
                    return new Size(Math.Max(100, TextWidth(_title) + 16), 22);
            }
        }

        protected static int TextWidth(string iText)
        {
            if (string.IsNullOrEmpty(iText))
                return 0;
            // Measured with Control.DefaultFont.
            return TextRenderer.MeasureText(iText, Control.DefaultFont).Width;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gives a new widget its first values.
        /// </summary>
        public virtual void OnCreate()
        {
            // Name must be set before this call, otherwise the title stays null.
            _title = _name;
        }

        /// <summary>
        /// Sets a designable property from the value the properties window gives.
        /// </summary>
        public void UpdateModelValue(string iPropertyName, object iValue)
        {
            // The property is looked up by name on the runtime type and must exist there. An
            // unknown name leaves property null.
            PropertyInfo property = GetType().GetProperty(iPropertyName);
            object value = iValue;
            // Values of another type go through the property type's TypeConverter with the
            // invariant culture. For example, "True" becomes a bool. Values already of the right
            // type and null are set as given.
            if (value != null && !property.PropertyType.IsInstanceOfType(value))
                value = TypeDescriptor.GetConverter(property.PropertyType).ConvertFrom(null, CultureInfo.InvariantCulture, value);
            property.SetValue(this, value, null);
        }

        /// <summary>
        /// The callback methods of the widget: notification name -> method name.
        /// </summary>
        internal Dictionary<string, string> Callbacks
        {
            get { return _callbacks; }
        }

        /// <summary>
        /// One callback property per notification of the component; its value is the method called.
        /// </summary>
        public PropertyDescriptorCollection GetEventProperties()
        {
            PropertyDescriptorCollection properties = new PropertyDescriptorCollection(null);
            // Without a descriptor the widget shows no event properties.
            if (_componentDescriptor != null)
            {
                foreach (string notification in _componentDescriptor.Notifications)
                    properties.Add(new VSDCallbackProperty(notification, _callbacks));
            }
            return properties;
        }

        #endregion
    }
}
