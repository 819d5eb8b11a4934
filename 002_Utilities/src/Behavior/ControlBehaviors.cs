/*
 * Attached LostFocus and GotFocus properties that turn a control's focus events into ICommand
 * calls, so a view model can react to focus changes. Setting a non-null command subscribes one
 * shared static handler to the control's event, and setting null unsubscribes it. When the event
 * fires, the handler queues work on the application dispatcher at Background priority. That work
 * reads the command attached to the control at that moment and executes it with the control's
 * DataContext as parameter.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Utilities.Behavior
{
    public class ControlBehaviors
    {
        public static readonly DependencyProperty LostFocusProperty = DependencyProperty.RegisterAttached("LostFocus", typeof(ICommand), typeof(ControlBehaviors),
            new UIPropertyMetadata(LostFocusChanged));

        public static readonly DependencyProperty GotFocusProperty = DependencyProperty.RegisterAttached("GotFocus", typeof(ICommand), typeof(ControlBehaviors),
            new UIPropertyMetadata(GotFocusChanged));

        public static ICommand GetLostFocus(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(LostFocusProperty);
        }

        public static void SetLostFocus(DependencyObject obj, ICommand value)
        {
            obj.SetValue(LostFocusProperty, value);
        }

        /// <summary>
        /// Targets that are not Controls are ignored, so the property can be set on any
        /// DependencyObject but only Controls get the behavior.
        /// </summary>
        private static void LostFocusChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var control = target as Control;
            if (control != null)
            {
                if (e.NewValue != null)
                {
                    // Removing before adding keeps exactly one subscription when one non-null
                    // command replaces another, because this callback runs on every change of the
                    // property.
                    control.LostFocus -= fwe_LostFocus;
                    control.LostFocus += fwe_LostFocus;
                }
                else
                    control.LostFocus -= fwe_LostFocus;
            }

        }

        private static void fwe_LostFocus(object sender, EventArgs e)
        {
            // Background priority runs the command after the focus change and pending
            // higher-priority work. The command is looked up only then, so a command cleared in
            // the meantime is skipped.
            Application.Current.Dispatcher.BeginInvoke(
                DispatcherPriority.Background,
                new ThreadStart(() =>
                {
                    var cmd = GetLostFocus(sender as Control);

                    if (cmd != null)
                    {
                        var fe = sender as FrameworkElement;
                        if (fe != null) cmd.Execute(fe.DataContext);
                        else cmd.Execute(null);
                    }
                }));
        }

        public static ICommand GetGotFocus(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(GotFocusProperty);
        }

        public static void SetGotFocus(DependencyObject obj, ICommand value)
        {
            obj.SetValue(GotFocusProperty, value);
        }

        private static void GotFocusChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var control = target as Control;
            if (control != null)
            {
                if (e.NewValue != null)
                {
                    control.GotFocus -= fwe_GotFocus;
                    control.GotFocus += fwe_GotFocus;
                }
                else
                    control.GotFocus -= fwe_GotFocus;
            }
        }

        private static void fwe_GotFocus(object sender, EventArgs e)
        {

            Application.Current.Dispatcher.BeginInvoke(
            DispatcherPriority.Background,
            new ThreadStart(() =>
            {
                var cmd = GetGotFocus(sender as Control);

                if (cmd != null)
                {
                    var fe = sender as FrameworkElement;
                    if (fe != null)
                        cmd.Execute(fe.DataContext);
                    else
                        cmd.Execute(null);
                }
            }));
        }
    }
}
