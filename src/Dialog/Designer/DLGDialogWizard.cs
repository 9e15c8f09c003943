/*
 * Runs as a one-page wizard for creating a dialog document. It offers designed windows, designed
 * frames, wrapped widgets and type definitions, and for the designed kinds a base class and
 * resource options. The constructor splits the inheritable component descriptors into window
 * classes and frame classes. The option handlers then set the document type, fill or clear the
 * base-class list and toggle the resource controls. Every CanFinish assignment raises
 * FinishStateChanged for the host. GetWizardContent has to be called to put the panel in place and
 * select the starting option, and FinishClicked turns the final choices into a
 * DLGDocumentCreationData.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using com.quavanex.alsavel.codegen.Dialog.Model;
using com.quavanex.alsavel.codegen.Dialog.Designer.Wizard;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Infra.Plugin.Addin;
using com.quavanex.alsavel.codegen.Dialog.Model.ComponentModel;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
	internal class DLGDialogWizard : VSDIExtensionWizard
	{
		public DLGDialogWizard( DLGDialogDesignerData iModelData, VSDIEngineServiceProvider iServiceProvider )
		{
            // Read with "as", so the field is null when the provider offers no messaging service.
            _messagingHandler = iServiceProvider.GetVSDService( typeof( VSDIMessaging )) as VSDIMessaging;
			_canFinish	 = false;
			_modelData	 = iModelData;
			_wizardPanel = new DLGWizardPanel();

			// We create the list of documents we can use as "base types" for a 
			// document with a Designer.
		
			List<string>	lWidgets	= new List<string>();
			List<string>	lFrames		= new List<string>();
			DLGComponentDescriptor[] lSupportedComponents = _modelData.DescriptiveModel.SupportedComponents;
			if( null != lSupportedComponents )
			{
				foreach( DLGComponentDescriptor lDescr in lSupportedComponents )
				{
					// Only inheritable descriptors become base-class choices, and each goes to one
					// of the two lists according to its behavior model.
					if( lDescr.Inheritable )
					{
						if( DLGBehaviorType.DesignedWidget == lDescr.Behavior.Model )
							lWidgets.Add( lDescr.ClassName );
						else if( DLGBehaviorType.Frame == lDescr.Behavior.Model )
							lFrames.Add( lDescr.ClassName );
					}
				}
			}

			if( 0 < lWidgets.Count )
			{
				// The arrays are created only when they have entries, so a null array means there
				// is no base class of that kind; the click handlers test for exactly that.
				_baseWndClasses = new string[ lWidgets.Count ];
				lWidgets.CopyTo( _baseWndClasses );
				lWidgets = null;
			}
			if( 0 < lFrames.Count )
			{
				_baseFrameClasses = new string[ lFrames.Count ];
				lFrames.CopyTo( _baseFrameClasses );
				lFrames = null;
			}

			_wizardPanel.DesignedWndBtn.Click	+= DesignedWndBtn_Click;
			_wizardPanel.DesignedFrameBtn.Click	+= DesignedFrameBtn_Click;
			_wizardPanel.WrappedBtn.Click		+= WrappedBtn_Click;
			_wizardPanel.TypesBtn.Click			+= TypesBtn_Click;
			_wizardPanel.ItemsListView.SelectedIndexChanged += ItemsListView_SelectedIndexChanged;
		}

        private void ItemsListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // When nothing is selected, finishing is blocked, but _selectedBaseClass keeps the
                // last class that was picked.
                if (null == _wizardPanel.ItemsListView.SelectedItems || 0 == _wizardPanel.ItemsListView.SelectedItems.Count)
                    CanFinish = false;
                else
                {
                    _selectedBaseClass = _wizardPanel.ItemsListView.SelectedItems[0].Text;
                    CanFinish = true;
                }
            }
            catch (Exception ex)
            {
                _messagingHandler.ThrowFailure(ex);
            }
        }

		private void DesignedWndBtn_Click( object sender, EventArgs e )
		{
            try
            {
                // Finishing is blocked first, so when there are no window base classes the wizard
                // cannot finish. The list view and resource controls then keep whatever state they
                // had.
                _documentType = DLGDocumentType.DesignedWidget;
                CanFinish = false;

                if (null != _baseWndClasses)
                {
                    _wizardPanel.ItemsListView.Enabled = true;
                    _wizardPanel.ChangeListViewContent(_baseWndClasses);
                    // Preselects the first class, so a fresh list already has a valid choice.
                    _wizardPanel.ItemsListView.Items[0].Selected = true;
                    _wizardPanel.UseResourcesCb.Enabled = true;
                    _wizardPanel.UseModuleResourcesTb.Enabled = true;
                    CanFinish = true;
                }
            }
            catch (Exception ex)
            {
                _messagingHandler.ThrowFailure(ex);
            }
		}
		
		private void DesignedFrameBtn_Click( object sender, EventArgs e )
		{
            try
            {
                // This also sets DesignedWidget, so in FinishClicked a frame document goes through
                // the same branch as a window and takes its base class from the list.
                _documentType = DLGDocumentType.DesignedWidget;
                CanFinish = false;

                if (null != _baseFrameClasses)
                {
                    _wizardPanel.ItemsListView.Enabled = true;
                    _wizardPanel.ChangeListViewContent(_baseFrameClasses);
                    _wizardPanel.ItemsListView.Items[0].Selected = true;
                    _wizardPanel.UseResourcesCb.Enabled = true;
                    _wizardPanel.UseModuleResourcesTb.Enabled = true;
                    CanFinish = true;
                }
            }
            catch (Exception ex)
            {
                _messagingHandler.ThrowFailure(ex);
            }
		}
		
		private void WrappedBtn_Click( object sender, EventArgs e )
		{
            try
            {
                _documentType = DLGDocumentType.WrappedWidget;
                // Wrapped widgets need no base class or resources, so the list is emptied and
                // disabled, and finishing is allowed at once.
                _wizardPanel.ChangeListViewContent(null);
                _wizardPanel.ItemsListView.Enabled = false;
                _wizardPanel.UseResourcesCb.Enabled = false;
                _wizardPanel.UseModuleResourcesTb.Enabled = false;
                CanFinish = true;
            }
            catch (Exception ex)
            {
                _messagingHandler.ThrowFailure(ex);
            }
		}
		
		private void TypesBtn_Click( object sender, EventArgs e )
		{
            try
            {
                // Type definitions need no base class or resources either, so this follows the
                // same steps as the wrapped option.
                _documentType = DLGDocumentType.TypeDefinition;
                _wizardPanel.ChangeListViewContent(null);
                _wizardPanel.ItemsListView.Enabled = false;
                _wizardPanel.UseResourcesCb.Enabled = false;
                _wizardPanel.UseModuleResourcesTb.Enabled = false;
                CanFinish = true;
            }
            catch (Exception ex)
            {
                _messagingHandler.ThrowFailure(ex);
            }
		}

		public void GetWizardContent( Panel iContentPanel )
		{
			iContentPanel.Controls.Add( _wizardPanel );
			_wizardPanel.Dock = DockStyle.Fill;
			// Starts the wizard on the designed-window option with resources checked. The click
			// handler is then called directly, with null EventArgs, to load the window classes and
			// select the first one.
			_wizardPanel.DesignedWndBtn.Checked = true;
            _wizardPanel.UseResourcesCb.Enabled = true;
            _wizardPanel.UseResourcesCb.Checked = true;
            _wizardPanel.UseModuleResourcesTb.Enabled = true;
			DesignedWndBtn_Click( this, null );
		}
		
		public bool CanFinish
		{
			get	{ return _canFinish; }
			// The event is raised on every assignment, even when the value does not change, and it
			// carries null EventArgs.
			private set
			{
				_canFinish = value;
				if( null != FinishStateChanged )
					FinishStateChanged( this, null );
			}
		}
		
		public bool CanGoNext
		{
			// The wizard has a single page: it never offers Next, and the add and remove accessors
			// below ignore subscribers to NextStateChanged.
			get { return false; }
		}
		
		public event EventHandler FinishStateChanged;
		event EventHandler VSDIExtensionWizard.NextStateChanged
		{
			add { }
			remove { }
		}
		
		public void CancelClicked()
		{}
		
		public bool BackClicked()
		{ return true; }
		
		public object FinishClicked()
		{
			DLGDocumentCreationData lNewDocData;

			if( _documentType == DLGDocumentType.DesignedWidget )
			{
				lNewDocData = new DLGDocumentCreationData( _documentType, _selectedBaseClass )	;
                // The module resources text is only read when the resources box is checked;
                // otherwise an empty string is stored.
                lNewDocData.HandleResources = _wizardPanel.UseResourcesCb.Checked;

                if (lNewDocData.HandleResources)
                {
                    lNewDocData.ModuleResources = _wizardPanel.UseModuleResourcesTb.Text;
                }
                else
                    lNewDocData.ModuleResources = "";
			}
			else
			{
				// Every other document type is created without a base class and with resource
				// handling off.
				lNewDocData = new DLGDocumentCreationData( _documentType );
                lNewDocData.HandleResources = false;
                lNewDocData.ModuleResources = "";
			}
			return lNewDocData;
		}

		public void NextClicked()
		{}

		private DLGDialogDesignerData	_modelData;
		private DLGWizardPanel			_wizardPanel;
		/// <summary>
		/// The window and frame base-class names; each stays null when no inheritable component of
		/// that kind exists.
		/// </summary>
		private string[]				_baseWndClasses;
		private string[]				_baseFrameClasses;
		private DLGDocumentType			_documentType;
		private bool					_canFinish;
        /// <summary>
        /// Set only from the list selection, and read by FinishClicked for designed documents.
        /// </summary>
        private string                  _selectedBaseClass;
        private VSDIMessaging           _messagingHandler;
	}
}
