/*
 * Holds how a widget is anchored in its cell as six flags, and turns them into the flag expression
 * written into generated code. With the defaults, attached to top and left only, GridFlags yields
 * CATGRID_LEFT|CATGRID_TOP.
 */
using System.Collections.Generic;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// How a widget sits in its grid cell: the sides it is attached to and whether its size stays constant.
    /// </summary>
    public class DLGGridLayoutAnchor
    {
        private bool _attachedToTop = true;
        private bool _attachedToBottom = false;
        private bool _attachedToLeft = true;
        private bool _attachedToRight = false;
        private bool _constantWidth = false;
        private bool _constantHeight = false;

        /// <summary>
        /// The setters apply no check, so a widget may be attached to neither of two opposite sides
        /// or to both.
        /// </summary>
        public bool AttachedToTop
        {
            get { return _attachedToTop; }
            set { _attachedToTop = value; }
        }

        public bool AttachedToBottom
        {
            get { return _attachedToBottom; }
            set { _attachedToBottom = value; }
        }

        public bool AttachedToLeft
        {
            get { return _attachedToLeft; }
            set { _attachedToLeft = value; }
        }

        public bool AttachedToRight
        {
            get { return _attachedToRight; }
            set { _attachedToRight = value; }
        }

        public bool ConstantWidth
        {
            get { return _constantWidth; }
            set { _constantWidth = value; }
        }

        public bool ConstantHeight
        {
            get { return _constantHeight; }
            set { _constantHeight = value; }
        }

        /// <summary>
        /// The anchors as the generated code's SetGridConstraints flags: the CATGRID_* ones OR-ed, 0 when none.
        /// </summary>
        internal string GridFlags
        {
            get
            {
                // Flags are appended in a fixed order (left, right, top, bottom, constant width,
                // constant height) whatever order the setters ran in, so equal anchors always give
                // equal strings.
                List<string> flags = new List<string>();
                if (_attachedToLeft)
                    flags.Add("CATGRID_LEFT");
                if (_attachedToRight)
                    flags.Add("CATGRID_RIGHT");
                if (_attachedToTop)
                    flags.Add("CATGRID_TOP");
                if (_attachedToBottom)
                    flags.Add("CATGRID_BOTTOM");
                if (_constantWidth)
                    flags.Add("CATGRID_CST_WIDTH");
                if (_constantHeight)
                    flags.Add("CATGRID_CST_HEIGHT");
                // With every flag false the result is the literal 0, since joining an empty list
                // would give an empty string; only right and bottom set gives
                // CATGRID_RIGHT|CATGRID_BOTTOM.
                return flags.Count == 0 ? "0" : string.Join("|", flags.ToArray());
            }
        }
    }
}
