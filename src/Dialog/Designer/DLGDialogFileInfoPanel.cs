/*
 * Shows and edits a dialog document's file settings: its visibility, and whether it uses resource
 * files and which folder holds them. Each user change is wrapped in the model's
 * BeginUpdate/EndUpdate pair. A cancelled activation is rolled back with CancelUpdate. The
 * constructor fills the controls from the model before it attaches the change handlers, so loading
 * the initial values does not write back to the model. After every resource change,
 * InitResourcePanel copies the folder the model uses back into the text box.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using com.quavanex.alsavel.codegen.Dialog.Model;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Infra.Interfaces.Windows;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
	internal class DLGDialogFileInfoPanel : UserControl
    {
        public DLGDialogFileInfoPanel( VSDIEngineServiceProvider iServiceProvider, DLGDialogModel iDialogModel )
        {
            _serviceProvider = iServiceProvider;

            if ( null != _serviceProvider )
                _failureHandler = (VSDIMessaging)_serviceProvider.GetVSDService( typeof( VSDIMessaging ) );

            InitializeComponent();

            _dialogModel = iDialogModel;
            // Holds the model's file-info object from construction on; the visibility handler
            // writes directly into it.
            _fileInfo    = iDialogModel.DialogFileInfo;

            _visibilityCombo.Items.Add( VSDFileVisibility.Public );
            _visibilityCombo.Items.Add( VSDFileVisibility.Private );
            _visibilityCombo.Items.Add( VSDFileVisibility.Internal );
            _visibilityCombo.Items.Add( VSDFileVisibility.System );

            // Selecting the stored value before the handler is attached keeps this initial
            // selection from starting a model update.
            _visibilityCombo.SelectedItem = _fileInfo.Visibility;

            _visibilityCombo.SelectedIndexChanged += new EventHandler( _visibilityCombo_SelectedIndexChanged );

            _useResourcesCb.Checked = _fileInfo.HandleResources;
            InitResourcePanel();

            _useResourcesCb.CheckedChanged += new EventHandler( _useResourcesCb_CheckedChanged );
        }

        /// <summary>
        /// Shows the resource path the model's controller reports while resource handling is on,
        /// and clears the box while it is off.
        /// </summary>
        private void InitResourcePanel()
        {
            if ( _fileInfo.HandleResources )
            {
                _resourcesLocationTb.Text = _dialogModel.ResourceFilesController.ResourcePathUsed;
            }
            else
            {
                _resourcesLocationTb.Text = "";
            }
        }

        private void _useResourcesCb_CheckedChanged( object sender, EventArgs e )
        {
            // The update is opened before either branch; every path out of this method must close
            // it with EndUpdate or CancelUpdate.
            _dialogModel.BeginUpdate();

            if ( _useResourcesCb.Checked )
            {
                try
                {
                    _dialogModel.ResourceFilesController.ActivateResourceHandling( "" );
                }
                catch ( OperationCanceledException )
                {
                    //prevent from calling event hadler
                    _useResourcesCb.CheckedChanged -= new EventHandler( _useResourcesCb_CheckedChanged );
                    // Unchecking here would otherwise re-enter this handler and call
                    // DeactivateResourceHandling inside the update that is being cancelled.
                    _useResourcesCb.Checked = false;
                    _useResourcesCb.CheckedChanged += new EventHandler( _useResourcesCb_CheckedChanged );
                    // Closes the update opened above without applying it, because activation was
                    // refused.
                    _dialogModel.CancelUpdate();
                    return;
                }
            }
            else
            {
                _dialogModel.ResourceFilesController.DeactivateResourceHandling();
            }

            _dialogModel.EndUpdate();
    
            // Refreshes the text box only after EndUpdate, so it shows the path the controller now
            // reports.
            InitResourcePanel();
        }

        private void _visibilityCombo_SelectedIndexChanged( object sender, EventArgs e )
        {
            try
            {
                // The cast works because the combo box only ever holds the four VSDFileVisibility
                // values added in the constructor.
                VSDFileVisibility lSelectedVisibility =
                    (VSDFileVisibility)_visibilityCombo.SelectedItem;

                _dialogModel.BeginUpdate();

                _fileInfo.Visibility = lSelectedVisibility;

                _dialogModel.EndUpdate();
            }
            catch ( Exception ex )
            {
                // Exceptions from the cast or the model update are passed to the messaging service
                // rather than leaving the event handler.
                _failureHandler.ThrowFailure( ex );
            }
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this._visibilityCombo = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._resourcesLocationTb = new System.Windows.Forms.RichTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this._useResourcesCb = new System.Windows.Forms.CheckBox();
            this._ResourceDirSelectBt = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point( 27, 30 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 65, 13 );
            this.label1.TabIndex = 0;
            this.label1.Text = "File Visibility:";
            // 
            // _visibilityCombo
            // 
            this._visibilityCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._visibilityCombo.FormattingEnabled = true;
            this._visibilityCombo.Location = new System.Drawing.Point( 112, 27 );
            this._visibilityCombo.Name = "_visibilityCombo";
            this._visibilityCombo.Size = new System.Drawing.Size( 152, 21 );
            this._visibilityCombo.TabIndex = 1;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add( this._ResourceDirSelectBt );
            this.groupBox1.Controls.Add( this._resourcesLocationTb );
            this.groupBox1.Controls.Add( this.label2 );
            this.groupBox1.Controls.Add( this._useResourcesCb );
            this.groupBox1.Location = new System.Drawing.Point( 29, 73 );
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size( 393, 100 );
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Resources handling";
            // 
            // _resourcesLocationTb
            // 
            this._resourcesLocationTb.Location = new System.Drawing.Point( 128, 57 );
            this._resourcesLocationTb.Multiline = false;
            this._resourcesLocationTb.Name = "_resourcesLocationTb";
            this._resourcesLocationTb.Size = new System.Drawing.Size( 215, 24 );
            this._resourcesLocationTb.TabIndex = 2;
            this._resourcesLocationTb.Text = "";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point( 18, 60 );
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size( 104, 13 );
            this.label2.TabIndex = 1;
            this.label2.Text = "Resources location :";
            // 
            // _useResourcesCb
            // 
            this._useResourcesCb.AutoSize = true;
            this._useResourcesCb.Location = new System.Drawing.Point( 15, 28 );
            this._useResourcesCb.Name = "_useResourcesCb";
            this._useResourcesCb.Size = new System.Drawing.Size( 178, 17 );
            this._useResourcesCb.TabIndex = 0;
            this._useResourcesCb.Text = "Use CATNls/CATRsc resources";
            this._useResourcesCb.UseVisualStyleBackColor = true;
            // 
            // _ResourceDirSelectBt
            // 
            this._ResourceDirSelectBt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._ResourceDirSelectBt.Location = new System.Drawing.Point( 350, 60 );
            this._ResourceDirSelectBt.Name = "_ResourceDirSelectBt";
            this._ResourceDirSelectBt.Size = new System.Drawing.Size( 28, 23 );
            this._ResourceDirSelectBt.TabIndex = 3;
            this._ResourceDirSelectBt.Text = "...";
            this._ResourceDirSelectBt.UseVisualStyleBackColor = true;
            this._ResourceDirSelectBt.Click += new System.EventHandler( this._ResourceDirSelectBt_Click );
            // 
            // DLGDialogFileInfoPanel
            // 
            this.Controls.Add( this.groupBox1 );
            this.Controls.Add( this._visibilityCombo );
            this.Controls.Add( this.label1 );
            this.Name = "DLGDialogFileInfoPanel";
            this.Size = new System.Drawing.Size( 488, 385 );
            this.groupBox1.ResumeLayout( false );
            this.groupBox1.PerformLayout();
            this.ResumeLayout( false );
            this.PerformLayout();

        }

        private VSDIMessaging           _failureHandler;
        private VSDIEngineServiceProvider   _serviceProvider;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox _visibilityCombo;
        private DLGDialogModel              _dialogModel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox _useResourcesCb;
        private System.Windows.Forms.RichTextBox _resourcesLocationTb;
        private System.Windows.Forms.Button _ResourceDirSelectBt;
        private DLGDialogFileInfo           _fileInfo;

        private void _ResourceDirSelectBt_Click( object sender, EventArgs e )
        {
            FolderBrowserDialog lBrowser = new FolderBrowserDialog();
            try
            {
                // The browser opens at the framework folder inside the workspace, and that folder
                // is also the root that any chosen folder must lie under.
                DirectoryInfo lDefaultPath = new System.IO.DirectoryInfo(
                    _dialogModel.ResourceFilesController.WorkspaceInfo.WorkspacePath + Path.DirectorySeparatorChar + _dialogModel.ResourceFilesController.WorkspaceInfo.FrameworkName );
                lBrowser.SelectedPath = lDefaultPath.FullName;
                lBrowser.ShowNewFolderButton = false;
                if ( lBrowser.ShowDialog() == DialogResult.OK )
                {
                    string lSelectedPath = lBrowser.SelectedPath;
                    // A trailing separator is added to both sides so that only real subfolders
                    // match. Workspace "C:\ws", framework "Fw": "C:\ws\Fw\res\" contains
                    // "C:\ws\Fw\" and is accepted. A sibling such as "C:\ws\Fw2\" does not contain
                    // it and is rejected, although it would pass a plain prefix test.
                    if ( -1 == ( lSelectedPath + Path.DirectorySeparatorChar ).IndexOf( lDefaultPath.FullName.TrimEnd( Path.DirectorySeparatorChar ) + Path.DirectorySeparatorChar ) )
                    {
                        VSDMessaging.ShowNLSMessage( "IDDDesignerMsg", "ResourceDirNotInFramework" );
                    }
                    else
                    {
                        // Only the last folder name is kept, so "C:\ws\Fw\res" gives "res", and
                        // that name is what the controller is asked to activate.
                        _resourcesLocationTb.Text = Path.GetFileName( lSelectedPath );
                        _dialogModel.ResourceFilesController.ActivateResourceHandling( _resourcesLocationTb.Text );
                    }       
                }
            }
            catch ( Exception ex )
            {
                // the panel shows the folder the model uses
                InitResourcePanel();
                // After any failure, the text box is first reset to what the model reports. A
                // cancelled activation then ends quietly, and every other exception goes to the
                // messaging service.
                if ( !( ex is OperationCanceledException ) )
                    _failureHandler.ThrowFailure( ex );
            }
            finally
            {
                // The folder dialog is disposed on every path, including after an exception.
                lBrowser.Dispose();
            }
        }
    }
}
