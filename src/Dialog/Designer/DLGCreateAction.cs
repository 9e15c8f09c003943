using System;

using com.quavanex.alsavel.codegen.Dialog.Model;
using com.quavanex.alsavel.codegen.Infra.Interfaces;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
   /// <summary>
   /// Create CATIACommand implementation.
   /// </summary>
   internal class DLGCreateAction : VSDICommand
   {
      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="iDialogModel">The dialog model.</param>
      /// <param name="iWidgetName">The widget name.</param>
      public DLGCreateAction(DLGDialogModel iDialogModel, String iWidgetName)
      {
         _dialogModel = iDialogModel;
         _widgetName = iWidgetName;
         _modelChanged = false;
      }

      /// <summary>
      /// Key names are created only when a resource controller exists and handles resources.
      /// ModelChanged becomes true in every case. The widget is looked up by name here, so it must
      /// already be in the design model.
      /// </summary>
      public void Do()
      {
         // the created widget's texts and resources go to the files, as an edited one's do
         DLGResourceController controller = _dialogModel.ResourceController;
         if (null != controller && controller.HandleResources)
            DLGResourceTools.CreateDialogKeyNames(controller.NlsFileModel, controller.RscFileModel, _dialogModel.DesignModel.FindWidget(_widgetName));
         _modelChanged = true;
      }

      public void Undo()
      {
      }

      public void Redo()
      {
      }

      public bool Undoable
      {
         get { return true; }
      }

      public bool ModelChanged
      {
         get
         {
            return _modelChanged;
         }
      }

      private DLGDialogModel _dialogModel;
      private String _widgetName;
      private bool _modelChanged;
   }
}
