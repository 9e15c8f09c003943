using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using com.quavanex.alsavel.codegen.Dialog.Model;
using com.quavanex.alsavel.codegen.Infra.Interfaces;
using com.quavanex.alsavel.codegen.Dialog.Commands;
using com.quavanex.alsavel.codegen.Dialog.Resources;
using com.quavanex.alsavel.codegen.Infra.Interfaces.ComponentModel;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
	/// <summary>
	/// Description of DLGWidgetCallbacksEditor.
	/// </summary>
	internal class DLGWidgetCallbacksEditor : Control
	{
		// Layout constants
		private const int _margins = 10;
		/// <summary>
		/// Widths of the method-name column and the square show-code button, and the inner height
		/// of each row.
		/// </summary>
		private const int _methodsColSize = 150;
		private const int _showCodeBtnSize = 24;
		private const int _rowSize = 24;
		
		/// <summary>
		/// Y of the next row to add, in pixels.
		/// </summary>
		private int _rowPosition;
		private int _colSize;
		
		// Callback controllers
		private DLGCallbackDesignController _callbackDesignController;
		private DLGCallbackController _callbackController;
		
		/// <summary>
		/// as-cast: null, not an exception, when the provider has no such service.
		/// </summary>
		private VSDIMessaging _failureHandler;
		
		// Widget properties
		private DLGWidget _selectedWidget = null;
		private Font _propNameFont;
		Bitmap _goToDefinitionBmp;
		Bitmap _createNewBmp;
		
		// selected combo box (only one displayed at a time
		private ComboBox _selectedComboBox = null;
		
		// tooltips of the rows, disposed with them
		private Container _toolTips = new Container();
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public DLGWidgetCallbacksEditor(VSDIEngineServiceProvider iServiceProvider, DLGCallbackDesignController iCallbackDesignController)
		{
			_rowPosition = _margins;
			_callbackDesignController = iCallbackDesignController;
			_callbackController = _callbackDesignController.CallbackController;
			
			_failureHandler = iServiceProvider.GetVSDService(typeof(VSDIMessaging)) as VSDIMessaging;
			
			_propNameFont = new Font(DefaultFont, FontStyle.Bold);
			
			// Magenta in both bitmaps becomes transparent. A missing bitmap leaves the button
			// without an image.
			Color lTransparentColor = Color.FromArgb(255, 0, 255);
			_goToDefinitionBmp = VSDGlobalResourceHandler.GetImage("AlsaVelIDDGoToDefinition.bmp");
			if (_goToDefinitionBmp != null)
			{
				_goToDefinitionBmp.MakeTransparent(lTransparentColor);
			}
			
			_createNewBmp = VSDGlobalResourceHandler.GetImage("AlsaVelIDDCreateNew.bmp");
			if (_createNewBmp != null)
			{
				_createNewBmp.MakeTransparent(lTransparentColor);
			}
		}

		/// <summary>
		/// Refresh on callback changed
		/// </summary>
		public void OnCallbackChanged()
		{
			// Does nothing until a widget has been built.
			if (_selectedWidget != null)
				BuildFromWidget(_selectedWidget);
		}
		
		/// <summary>
		/// Build from a widget
		/// </summary>
		public Boolean BuildFromWidget(DLGWidget iWidget)
		{
			// Rows are cleared and the widget is stored before the empty check. A widget with no
			// events leaves the editor empty, keeps its previous Size, and returns false.
			ClearRows();
			_selectedWidget = iWidget;
			_selectedComboBox = null;
			
			PropertyDescriptorCollection lEventProperties = iWidget.GetEventProperties();
			if (lEventProperties.Count == 0)
			{
				return false;
			}
			
			// Compute column size
			PropertyDescriptor[] lPropertyDescriptorsArray = new PropertyDescriptor[lEventProperties.Count];
			// Copied to an array because the descriptors are walked twice: once to measure, once
			// to build.
			lEventProperties.CopyTo(lPropertyDescriptorsArray, 0);
			
			int lGlobalMaxWidth = 0;
			foreach(PropertyDescriptor lPropertyDesc in lPropertyDescriptorsArray)
			{
				// Must match the label text in AddRow, including the " :" suffix, so the column
				// fits the widest name.
				String lPropertyName = lPropertyDesc.Name + " :";
				Size lTextSize = TextRenderer.MeasureText(lPropertyName, _propNameFont);
				if (lTextSize.Width > lGlobalMaxWidth)
					lGlobalMaxWidth = lTextSize.Width;
			}
			
			_rowPosition = 0;
			_colSize = lGlobalMaxWidth;
			
			// E.g. a 120 px name column gives 120 + 150 + 24 + 20 = 314.
			int lNewGridWidth = _colSize + _methodsColSize + _showCodeBtnSize + 20;
			
			//========================
			// Add all the lines
			//========================
			foreach(PropertyDescriptor lPropertyDesc in lPropertyDescriptorsArray)
			{
				GroupBox lRowGroupBox = AddRow(lPropertyDesc, iWidget);
				lRowGroupBox.Location = new Point(_margins, _rowPosition);
				// Row height is 24 + 10 + 10 - 1 = 43. The Y step below is the same 43, so rows
				// touch with no gap.
				lRowGroupBox.Size = new Size(lNewGridWidth, _rowSize + _margins + _margins - 1);
				Controls.Add(lRowGroupBox);
				
				_rowPosition += _rowSize + _margins + _margins - 1;
			}
			
			Size =  new Size(lNewGridWidth + 15, _rowPosition + _margins);
			
			return true;
		}
		
		/// <summary>
		/// Remove the rows, disposing them and their tooltips
		/// </summary>
		internal void ClearRows()
		{
			// Reverse order because disposing a child removes it from Controls. Disposing the
			// container also disposes every ToolTip created with it; a fresh one takes the next
			// rows.
			for (int i = Controls.Count - 1; i >= 0; i--)
				Controls[i].Dispose();
			_toolTips.Dispose();
			_toolTips = new Container();
			Controls.Clear();
		}
		
		/// <summary>
		/// Add a row
		/// </summary>
		private GroupBox AddRow(PropertyDescriptor iPropertyDesc, DLGWidget iWidget)
		{
			GroupBox lRowGroupBox = new GroupBox();

			//--------------------
			// Name
			//--------------------
			
			// Construct new label
			Label lLabel = new Label();
			lLabel.Font = _propNameFont;
			lLabel.Text = iPropertyDesc.Name + " :";
			
			// Set location
			Point lPoint;
			lPoint = new Point();
			lPoint.X = _margins;
			lPoint.Y = _margins;
			
			// Add to control
			lRowGroupBox.Controls.Add(lLabel);
			lLabel.Location = lPoint;
			lLabel.Size = new Size(_colSize, _rowSize);
			
			// Add tooltip
			ToolTip lToolTip = new ToolTip(_toolTips);
			lToolTip.SetToolTip(lLabel, iPropertyDesc.Description);
			lToolTip.ShowAlways = true;
			lToolTip.ToolTipTitle = iPropertyDesc.Name;
			lToolTip.IsBalloon = true;
			
			//--------------------
			// Property name
			//--------------------
			
			// Construct new label
			lLabel = new Label();
			// The method label sits 5 px right of the name column. The button follows directly at
			// its right edge.
			lPoint.X += _colSize + 5;

			// Get the current value
			string lCurrentMethodName = iPropertyDesc.GetValue(_selectedWidget) as string;
			lLabel.Text = lCurrentMethodName;
			
			// Add to control
			lRowGroupBox.Controls.Add(lLabel);
			lLabel.Location = lPoint;
			lLabel.Size = new Size(_methodsColSize, _rowSize);
			lLabel.BorderStyle = BorderStyle.FixedSingle;
			// The handlers cast Tag to VSDCallbackProperty. An event descriptor of another type
			// throws there, and that exception goes to the failure handler.
			lLabel.Tag = iPropertyDesc;
			lLabel.Click += new EventHandler(label_Click);

			//--------------------
			// Go to code button
			//--------------------
			
			// Construct new button
			VSDButton lGotoDefinitionButton = new VSDButton();
			lGotoDefinitionButton.Size = new Size(_showCodeBtnSize, _showCodeBtnSize);
			
			// Image is different depending on if a new one should be created or not
			object lValue = iPropertyDesc.GetValue(iWidget);
			
			// The value is read again and cast. A non-null value that is not a string throws
			// InvalidCastException.
			if (lValue == null || (string) lValue == "")
			{
				lGotoDefinitionButton.Image = _createNewBmp;
			}
			else
			{
				lGotoDefinitionButton.Image = _goToDefinitionBmp;
			}
			
			// Set location
			lPoint.X += _methodsColSize;
			lGotoDefinitionButton.Location = lPoint;
			lGotoDefinitionButton.Tag = iPropertyDesc;
			lGotoDefinitionButton.Click += new EventHandler(ShowCodeBtn_Click);
			
			// Add to group box
			lRowGroupBox.Controls.Add(lGotoDefinitionButton);
			
			// Add tooltip
			lToolTip = new ToolTip(_toolTips);
			lToolTip.ShowAlways = true;
			
			// If the group is empty, no method has been generated
			if (string.IsNullOrEmpty(lCurrentMethodName))
			{
				lToolTip.SetToolTip(lGotoDefinitionButton, "Click here to generate a new callback method.");
				lToolTip.ToolTipTitle = "Create a new callback method.";
			}
			else
			{
				// Non-empty names show the controller's current code for that method as the
				// tooltip.
				string lCurrentCode = _callbackController.GetCallbackCode(lCurrentMethodName);
				lToolTip.SetToolTip(lGotoDefinitionButton, lCurrentCode);
				lToolTip.ToolTipTitle = "Method code:";
			}
			
			return lRowGroupBox;
		}
		
		/// <summary>
		/// Show code button clicked
		/// </summary>
		private void ShowCodeBtn_Click(object sender, EventArgs e)
		{
			try
			{
				VSDButton lGotoDefButton = (VSDButton) sender;
				VSDCallbackProperty lGotoDefinitionPropertyDescriptor = (VSDCallbackProperty) lGotoDefButton.Tag;
				
				string lGotoDefMethodName = (string) lGotoDefinitionPropertyDescriptor.GetValue(_selectedWidget);
				// No method yet: generate one. A NotSupportedException is shown as a warning;
				// other failures go to the failure handler.
				if (string.IsNullOrEmpty(lGotoDefMethodName))
				{
					try
					{
						_callbackDesignController.GenerateCallback(_selectedWidget, lGotoDefinitionPropertyDescriptor.Name);
					}
					catch (NotSupportedException ex)
					{
						System.Windows.Forms.MessageBox.Show(ex.Message, "IDD", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
				else
				{
					_callbackDesignController.ShowCode(_selectedWidget, lGotoDefinitionPropertyDescriptor.Name);
				}
			}
			catch(Exception ex)
			{
				_failureHandler.ThrowFailure(ex);
			}
		}
		
		
		/// <summary>
		/// Label was clicked
		/// </summary>
		private void label_Click(object sender, EventArgs e)
		{
			try
			{
				// Hide previously shown combobox
				if (_selectedComboBox != null)
				{
					// Only one combo at a time. The previous one is turned back into a label
					// showing the model value, so any text not committed is dropped.
					ComboToLabel(_selectedComboBox);
				}
				
				Label lSelectedLabel = (Label) sender;
				
				// Display a new Combobox instead
				ComboBox lCombo = LabelToCombo(lSelectedLabel);
				lCombo.Focus();
				
				// Kept so the next label click can restore it.
				_selectedComboBox = lCombo;
			}
			catch(Exception ex)
			{
				_failureHandler.ThrowFailure(ex);
			}
		}
		
		/// <summary>
		/// Replace label by combo for edition
		/// </summary>
		private ComboBox LabelToCombo(Label iLabel)
		{
			ComboBox lCombo = new ComboBox();
			
			// Fill with the proper values
			string[] lCallbackNames = _callbackController.CallbackNamesUsed;
			// A null list leaves the combo with free text only.
			if (lCallbackNames != null)
			{
				lCombo.Items.AddRange(lCallbackNames);
			}
			
			// Text is set before SelectAll so the current name is selected and typing replaces it.
			lCombo.Text = iLabel.Text;
			lCombo.SelectAll();
			
			// Tag carries the descriptor across the swap, in both directions.
			lCombo.Tag = iLabel.Tag;
			lCombo.Location = iLabel.Location;
			lCombo.Size = iLabel.Size;
			
			lCombo.AutoCompleteMode = AutoCompleteMode.Suggest;
			lCombo.AutoCompleteSource = AutoCompleteSource.ListItems;
			lCombo.SelectionChangeCommitted += new EventHandler(combo_SelectionChangeCommitted);
			lCombo.KeyDown += new KeyEventHandler(combo_KeyDown);
			
			// Add it and remove the label
			Control lGlobalControl = iLabel.Parent;
			
			SuspendLayout();
			lGlobalControl.Controls.Remove(iLabel);
			lGlobalControl.Controls.Add(lCombo);
			ResumeLayout();
			
			return lCombo;
		}
		
		/// <summary>
		/// Replace combo by label for display
		/// </summary>
		private Label ComboToLabel(ComboBox iCombo)
		{
			Label lLabel = new Label();
			VSDCallbackProperty lPropertyDesc = (VSDCallbackProperty) iCombo.Tag;
			
			// Get the current value
			string lPropertyValue = lPropertyDesc.GetValue(_selectedWidget) as string;
			lLabel.Text = lPropertyValue;
			
			lLabel.Location = iCombo.Location;
			lLabel.Size = iCombo.Size;
			lLabel.BorderStyle = BorderStyle.FixedSingle;
			lLabel.Tag = iCombo.Tag;
			lLabel.Click += new EventHandler(label_Click);
			
			// Add it and remove the combo
			Control lGlobalControl = iCombo.Parent;
			// A combo no longer in a parent gets a label that is returned but never shown.
			if (lGlobalControl == null) 
				return lLabel;
				
			SuspendLayout();
			lGlobalControl.Controls.Remove(iCombo);
			lGlobalControl.Controls.Add(lLabel);
			ResumeLayout();
				
			return lLabel;
		}
		
		
		/// <summary>
		/// Propagate key action to the model
		/// </summary>
		private void combo_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				// Let escape key be handled by the display part
				if (e.KeyCode == Keys.Return)
				{
					ComboBox lCombo = (ComboBox) sender;
					VSDCallbackProperty lPropertyDesc = (VSDCallbackProperty) lCombo.Tag;
		
					// Get new label
					string lNewLabel = lCombo.Text;
					
					// Update callback name
					// Call the model
					_callbackDesignController.UserChangedCallbackValue(_selectedWidget, lPropertyDesc.Name, lNewLabel);
				}
			}
			catch(NotSupportedException ex)
			{
				// The combo stays open with its text selected so the user can retype.
				com.quavanex.alsavel.codegen.Infra.Interfaces.VSDMessaging.ShowErrorMessage(ex.Message);

				System.Windows.Forms.ComboBox lCombo = (sender as System.Windows.Forms.ComboBox);
				if (lCombo != null)
				{
					// That's what's normally supposed to happen using VSDSenderManager.Invoke
					// So select all to deleting previous wrong string
					lCombo.SelectAll();
				}
			}
			catch(Exception ex)
			{
				_failureHandler.ThrowFailure(ex);
			}
		}
		
		
		/// <summary>
		/// Propagate selection changed to the command
		/// </summary>
		private void combo_SelectionChangeCommitted(object sender, EventArgs e)
		{
			// Declared outside the try so the catch can reuse it.
			ComboBox lCombo;
			try
			{
				lCombo = (ComboBox) sender;
				VSDCallbackProperty lPropertyDesc = (VSDCallbackProperty) lCombo.Tag;
				// The items are the strings from CallbackNamesUsed, so SelectedItem is a string.
				string lNewLabel = (string) lCombo.SelectedItem;
				_callbackDesignController.UserChangedCallbackValue(_selectedWidget, lPropertyDesc.Name, lNewLabel);
			}
			catch(NotSupportedException ex)
			{
				com.quavanex.alsavel.codegen.Infra.Interfaces.VSDMessaging.ShowErrorMessage(ex.Message);
				
				lCombo = (sender as System.Windows.Forms.ComboBox);
				if (lCombo != null)
				{
					// That's what's normally supposed to happen using VSDSenderManager.Invoke
					// So select all to deleting previous wrong string
					lCombo.SelectAll();
				}
			}
			catch(Exception ex)
			{
				_failureHandler.ThrowFailure(ex);
			}
		}
		
		/// <summary>
		/// Cancel
		/// </summary>
		internal void Cancel()
		{
		}
	}
}
