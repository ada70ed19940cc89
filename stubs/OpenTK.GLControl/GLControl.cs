// Stand-in for OpenTK.GLControl (the Windows Forms OpenGL control, not served by the package registry).
// A small working control on the served OpenTK 2.0.0: it creates an OpenTK graphics context for its own
// window handle and gives the members DormeRex calls (MakeCurrent, SwapBuffers, and the control's events).
using System;
using System.Windows.Forms;
using OpenTK.Graphics;
using OpenTK.Platform;

namespace OpenTK
{
    public class GLControl : UserControl
    {
        private IWindowInfo windowInfo;
        private IGraphicsContext context;

        public GLControl()
        {
            SetStyle(ControlStyles.Opaque | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            DoubleBuffered = false;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            windowInfo = Utilities.CreateWindowsWindowInfo(Handle);
            context = new GraphicsContext(GraphicsMode.Default, windowInfo);
            context.MakeCurrent(windowInfo);
            ((IGraphicsContextInternal)context).LoadAll();
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            context?.Dispose();
            context = null;
            windowInfo?.Dispose();
            windowInfo = null;
            base.OnHandleDestroyed(e);
        }

        protected override void OnResize(EventArgs e)
        {
            context?.Update(windowInfo);
            base.OnResize(e);
        }

        public void MakeCurrent()
        {
            // Before the handle exists this does nothing, unlike OpenTK's GLControl, which creates
            // the control first.
            context?.MakeCurrent(windowInfo);
        }

        public void SwapBuffers()
        {
            context?.SwapBuffers();
        }
    }
}
