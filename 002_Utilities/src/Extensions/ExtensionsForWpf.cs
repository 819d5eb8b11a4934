/*
 * Finds the Windows Forms Screen that holds a WPF window by passing the window's native handle to
 * Screen.FromHandle.
 */
using System.Windows;
using System.Windows.Interop;
using Screen = System.Windows.Forms.Screen;

namespace Utilities.Extensions
{
    public static class ExtensionsForWpf
    {
        public static Screen GetScreen(this Window window)
        {
            var interopHelper = new WindowInteropHelper(window);
            return Screen.FromHandle(interopHelper.Handle);
        }
    }
}
