/*
 * Paints a DLGCkeParamFrame by choosing a look from its Rendering value: a spinner, a combo box,
 * or a bare editor box; any other value draws nothing. The combo renderer is kept in a field
 * because its constructor builds arrow bitmaps, while a new spinner renderer is made on every
 * call.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using com.quavanex.alsavel.codegen.Dialog.Model;
using com.quavanex.alsavel.codegen.Infra.Interfaces;

namespace com.quavanex.alsavel.codegen.Dialog.Designer
{
    internal class DLGCkeParamFrameRenderer : DLGIRenderer
    {
        private DLGComboRenderer _comboRenderer = new DLGComboRenderer();
        public DLGCkeParamFrameRenderer()
            : base()
        { }

        public void Draw(DLGWidget iWidget, Graphics iGraphics)
        {

            DLGCkeParamFrame frame = (DLGCkeParamFrame)iWidget;
            DLGCkeParamFrameRendering rendering = frame.Rendering;
            if (rendering == DLGCkeParamFrameRendering.DLGSpinner)
            {
                DLGSpinnerRenderer renderer = new DLGSpinnerRenderer();
                renderer.Draw(iWidget, iGraphics);
            }
            else if (rendering == DLGCkeParamFrameRendering.DLGCombo)
            { 
                _comboRenderer.Draw(iWidget, iGraphics);
            }
            else if( rendering == DLGCkeParamFrameRendering.DLGEditor  )
            { 
                // The editor look draws only the box from the bounds and enabled state. It draws
                // no text and no hidden-widget overlay.
                DLGEditorRenderer.RenderEditor(iWidget.DrawingPosition, iWidget.Enabled, iGraphics);
            }
        }
    }
}
