// Stand-in for the Blend SDK's System.Windows.Interactivity (not served by any registry): the
// action that executes a command when its trigger fires.
using System.Windows.Input;

namespace System.Windows.Interactivity
{
    public sealed class InvokeCommandAction : TriggerAction<DependencyObject>
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            nameof(Command), typeof(ICommand), typeof(InvokeCommandAction), new PropertyMetadata(null));

        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(
            nameof(CommandParameter), typeof(object), typeof(InvokeCommandAction), new PropertyMetadata(null));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// What the command is given; when it is not set (nor bound), the command gets the
        /// trigger's parameter (the event's args).
        /// </summary>
        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        protected override void Invoke(object parameter)
        {
            var command = Command;
            if (AssociatedObject == null || command == null)
            {
                return;
            }
            var argument = ReadLocalValue(CommandParameterProperty) == DependencyProperty.UnsetValue ? parameter : CommandParameter;
            if (command.CanExecute(argument))
            {
                command.Execute(argument);
            }
        }
    }
}
