using System.Drawing;

namespace com.quavanex.alsavel.codegen.Dialog.Model
{
    /// <summary>
    /// Computes where every widget of a design is drawn, the widget being placed included.
    /// </summary>
    public class DLGUpdateLayoutVisitor
    {
        // where the root widget is drawn: room is left around it for the grid controllers
        private static readonly Point RootLocation = new Point(100, 100);

        private DLGDesignModel _designModel;

        public DLGUpdateLayoutVisitor(DLGDesignModel iDesignModel)
        {
            _designModel = iDesignModel;
        }

        public void UpdateLayout()
        {
            DLGWidget root = _designModel.RootWidget;
            if (root == null)
                return;
            DLGWidgetEditionData data = _designModel.TempWidgetData;
            data.Overlap = false;
            PrepareConstraints(root, data);
            if (data.TempWidget != null)
                PrepareConstraints(data.TempWidget, data);
            root.Measure();
            root.Arrange(new Rectangle(RootLocation, root.PreferredSize), 0);
        }

        private static void PrepareConstraints(DLGWidget iWidget, DLGWidgetEditionData iData)
        {
            if (!iWidget.IsContainer)
                return;
            DLGContainer container = (DLGContainer)iWidget;
            if (container.LayoutManager != null)
                container.LayoutManager.PrepareConstraints(iData);
            foreach (DLGWidget child in container.Children)
                PrepareConstraints(child, iData);
        }
    }
}
