/*
 * Adds simulation commands to the dialog designer's context menu and runs a simulation of the
 * current document through the customization switcher service. The constructor resolves the
 * services and builds the menu items once, and AppendContextMenuItems adds them to a menu. The
 * click handlers either call Simulate in full or light mode or flip the virtual NLS check.
 * Simulate may save the document, then builds a config from the concatenation directories plus
 * either a message catalog search path or the virtual NLS choice. CheckNLSTestFiles decides
 * whether the NLS test copies exist and are not older than the generated catalog.
 */
using System;
using System.Windows.Forms;

using com.quavanex.alsavel.codegen.Dialog.Model;
using com.quavanex.alsavel.codegen.Infra.Interfaces;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
   internal class DLGSimulationController
   {
      #region New Members

      VSDIEngineServiceProvider _serviceProvider;
      VSDICustoSwitcherService _custoSwitcherService;
      VSDIMessaging _failureHandler;
      DLGDesignController _designController;

      ToolStripMenuItem _simulationItem;
      ToolStripMenuItem _simulationLightItem;
      ToolStripMenuItem _simulateWithTestNls;

      #endregion New Members

      #region constructor

      public DLGSimulationController(VSDIEngineServiceProvider iServiceProvider, DLGDesignController iDesignController)
      {
         _serviceProvider = iServiceProvider;
         _designController = iDesignController;
         _custoSwitcherService = (VSDICustoSwitcherService)iServiceProvider.GetVSDService(typeof(VSDICustoSwitcherService));
         _failureHandler = (VSDIMessaging)iServiceProvider.GetVSDService(typeof(VSDIMessaging));


         _simulationItem = new ToolStripMenuItem("Simulate");
         _simulationItem.Click += new EventHandler(_simulationItem_Click);

         // The light item is created only when the authorization level equals the enum's default
         // value; otherwise it stays null and AppendContextMenuItems skips it.
         if (_custoSwitcherService.GetAuthorizationLevelSwitcher() == default(VSDAddinAuthorizationLevel))
         {
            _simulationLightItem = new ToolStripMenuItem("Simulate light");
            _simulationLightItem.Click += new EventHandler(_simulationLightItem_Click);
         }

         _simulateWithTestNls = new ToolStripMenuItem("Use Virtual NLS");
         _simulateWithTestNls.Click += new EventHandler(_simulateWithTestNls_Click);
      }

      #endregion constructor

      #region New Methods

      public void AppendContextMenuItems(ContextMenuStrip iContextMenu)
      {
         iContextMenu.Items.Add(_simulationItem);

         if (_simulationLightItem != null)
         {
            iContextMenu.Items.Add(_simulationLightItem);
         }

         // The virtual NLS toggle is offered only when resources are handled, the same condition
         // under which Simulate reads its Checked state.
         if (_designController.DialogModel.ResourceController.HandleResources)
         {
            iContextMenu.Items.Add(_simulateWithTestNls);
         }
      }

      private void Simulate(bool iUseLightMode)
      {
         try
         {
            VSDIEngineDocumentInfo docInfo = _serviceProvider.GetVSDService(typeof(VSDIEngineDocumentInfo)) as VSDIEngineDocumentInfo;
            String fileName = docInfo.FileName;

            VSDIEngineDocumentHandler docHdlr = _serviceProvider.GetVSDService(typeof(VSDIEngineDocumentHandler)) as VSDIEngineDocumentHandler;
            // With unsaved changes the user is asked first: Cancel stops here, Yes saves, and No
            // goes on without saving.
            if (!docHdlr.IsSaved())
            {
               DialogResult result = VSDMessaging.ShowNLSYesNoCancelMessage("IDDDesignerMsg", "SaveBeforeSimulation", DialogResult.Yes);
               if (result == DialogResult.Cancel) return;
               if (result == DialogResult.Yes)
               {
                  docHdlr.Save();
               }
            }

            DLGResourceController resourceController = _designController.DialogModel.ResourceController;

            VSDIDDSimulationConfig conf = new VSDIDDSimulationConfig();
            conf.LightSimulation = iUseLightMode;
            String path = "";

            // Each concatenation directory gets the VisualDesigners suffix, and entries are joined
            // by semicolons with no leading or trailing separator: {X, Y} gives
            // X\resources\VisualDesigners;Y\resources\VisualDesigners, and an empty list gives an
            // empty path.
            String[] conc = DLGDialogModel.DialogDesignerData.DescriptiveModel.Concatenation;

            bool first = true;
            foreach (String concatenation in conc)
            {
               if (!first)
                  path += ";";

               path += concatenation + "\\resources\\VisualDesigners";
               first = false;
            }
            conf.Concatenation = path;

            String msgcatPath = null;
            if (resourceController.HandleResources)
            {
               conf.UseVirtualNLS = _simulateWithTestNls.Checked;
               if (!conf.UseVirtualNLS)
               {
                  // The catalog path starts with the resource folder, and each concatenation's
                  // msgcatalog folder is added after a semicolon: resource path R with {X} gives
                  // R;X\resources\msgcatalog.
                  msgcatPath = _designController.DialogModel.ResourceFilesController.ResourceFullPath;

                  foreach (String concatenation in conc)
                  {
                     msgcatPath += ";";

                     msgcatPath += concatenation + "\\resources\\msgcatalog";
                  }

                  conf.MsgcatalogPath = msgcatPath;
               }
               else
               {
                  // Warn the user about msgcatalogs test files if needed
                  if (!CheckNLSTestFiles())
                  {
                     VSDMessaging.ShowNLSMessage("IDDDesignerMsg", "RebuildTestFiles");
                  }
               }
            }

            _custoSwitcherService.SimulateSwitcher(fileName, conf);
         }
         catch (Exception e)
         {
            // Any exception from the service lookups, the save or the switcher is passed to the
            // failure handler instead of escaping the menu click.
            _failureHandler.ThrowFailure(e);
         }
      }

      private bool CheckNLSTestFiles()
      {
         VSDIEngineDocumentInfo docInfo = _serviceProvider.GetVSDService(typeof(VSDIEngineDocumentInfo)) as VSDIEngineDocumentInfo;
         String fileName = docInfo.FileName;

         VSDIEngineV5WorkspaceInfo v5WorkspaceInfo = _serviceProvider.GetVSDService(typeof(VSDIEngineV5WorkspaceInfo)) as VSDIEngineV5WorkspaceInfo;
         // Without workspace information there is nothing to compare, so the test files count as
         // up to date.
         if (v5WorkspaceInfo == null)
            return true;

         DLGResourceFilesController resourceFilesController = _designController.DialogModel.ResourceFilesController;

         // Only the first workspace concatenation is checked for the NLSTest copy.
         String concatenationDirectory = v5WorkspaceInfo.Concatenation[0];
         concatenationDirectory += "\\resources\\msgcatalog\\NLSTest";

         if (!System.IO.Directory.Exists(concatenationDirectory))
         {
            return false;
         }

         // Compare last modified date/time
         String lastGeneratedCatpartsDirectory = v5WorkspaceInfo.WorkspacePath + "\\" + v5WorkspaceInfo.FrameworkName + "\\" + resourceFilesController.ResourcePathUsed + "\\resources\\msgcatalog\\";

         String lastGeneratedCatpartsDirectoryFileName = lastGeneratedCatpartsDirectory + docInfo.FileTitle + ".CATNls";
         String concatenationFileName = concatenationDirectory + "\\" + docInfo.FileTitle + ".CATNls";

         if (!System.IO.File.Exists(concatenationFileName)) return false;

         System.IO.FileInfo ficGeneratedCatparts = new System.IO.FileInfo(lastGeneratedCatpartsDirectoryFileName);
         System.IO.FileInfo ficConcatenation = new System.IO.FileInfo(concatenationFileName);

         // The test copy is stale when the generated catalog in the workspace was written later;
         // FileInfo reports a very early placeholder time for a missing file, so a missing
         // generated catalog never counts as newer.
         if (ficGeneratedCatparts.LastWriteTime > ficConcatenation.LastWriteTime)
            return false;

         return true;
      }

      #endregion

      #region Ctxt Menu Item Events

      private void _simulationItem_Click(object sender, EventArgs e)
      {
         Simulate(false);
      }

      private void _simulationLightItem_Click(object sender, EventArgs e)
      {
         Simulate(true);
      }

      private void _simulateWithTestNls_Click(object sender, EventArgs e)
      {
         // Each click flips the check mark, and Simulate reads it when resources are handled.
         _simulateWithTestNls.Checked = !_simulateWithTestNls.Checked;
      }

      #endregion
   }
}
