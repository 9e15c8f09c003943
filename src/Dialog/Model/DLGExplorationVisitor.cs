using System.Collections.Generic;
using System.Drawing;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// Finds what lies under a point of the drawing surface among the drawn widgets.
    /// </summary>
    public static class DLGExplorationVisitor
    {
        /// <summary>
        /// The innermost container with a grid (layout or menu container) under iPosition, null when none.
        /// </summary>
        public static DLGContainer FindContainer(DLGWidget iWidget, Point iPosition)
        {
            if (iWidget == null || !iWidget.IsContainer || !iWidget.FullDrawingPosition.Contains(iPosition))
                return null;
            DLGContainer container = (DLGContainer)iWidget;
            foreach (DLGWidget child in TopFirst(container))
            {
                DLGContainer found = FindContainer(child, iPosition);
                if (found != null)
                    return found;
            }
            return container.LayoutManager != null ? container : null;
        }

        /// <summary>
        /// The innermost widget under iPosition, null when none.
        /// </summary>
        public static DLGWidget GetSelectedWidget(DLGWidget iWidget, Point iPosition)
        {
            if (iWidget == null || !iWidget.FullDrawingPosition.Contains(iPosition))
                return null;
            if (iWidget.IsContainer)
            {
                foreach (DLGWidget child in TopFirst((DLGContainer)iWidget))
                {
                    DLGWidget found = GetSelectedWidget(child, iPosition);
                    if (found != null)
                        return found;
                }
            }
            return iWidget;
        }

        /// <summary>
        /// The widgets of the tree under iWidget, parents before their children; none when iWidget is null.
        /// </summary>
        internal static List<DLGWidget> GetWidgets(DLGWidget iWidget)
        {
            List<DLGWidget> widgets = new List<DLGWidget>();
            if (iWidget != null)
                AddWidgets(iWidget, widgets);
            return widgets;
        }

        private static void AddWidgets(DLGWidget iWidget, List<DLGWidget> ioWidgets)
        {
            ioWidgets.Add(iWidget);
            if (iWidget.IsContainer)
            {
                foreach (DLGWidget child in ((DLGContainer)iWidget).Children)
                    AddWidgets(child, ioWidgets);
            }
        }

        // the displayed children, the last drawn first
        private static List<DLGWidget> TopFirst(DLGContainer iContainer)
        {
            List<DLGWidget> children = new List<DLGWidget>(iContainer.DisplayedChildren);
            children.Reverse();
            return children;
        }
    }
}
