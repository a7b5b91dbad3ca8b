using System;
using System.Windows;
using caltevia.Common.WPF.MVVM.Behaviors.AttachedCommandBehavior;
using caltevia.Common.WPF.MVVM.MVVMFoundation;
using Xunit;

namespace caltevia.Common.WPF.MVVM.Tests
{
    public class CommandBehaviorBindingTests
    {
        class Owner : DependencyObject
        {
            public event EventHandler Clicked;

            public void Click()
            {
                if (Clicked != null)
                    Clicked(this, EventArgs.Empty);
            }
        }

        [Fact]
        public void RaisingTheEventRunsTheCommandWithTheParameter()
        {
            var owner = new Owner();
            object received = null;
            var binding = new CommandBehaviorBinding
            {
                Command = new RelayCommand(p => received = p),
                CommandParameter = "parameter"
            };
            binding.BindEvent(owner, "Clicked");

            owner.Click();

            Assert.Equal("parameter", received);
        }

        [Fact]
        public void CommandDoesNotRunWhenItCannotExecuteOrAfterDispose()
        {
            var owner = new Owner();
            int runs = 0;
            bool canExecute = false;
            var binding = new CommandBehaviorBinding { Command = new RelayCommand(p => runs++, p => canExecute) };
            binding.BindEvent(owner, "Clicked");

            owner.Click();
            Assert.Equal(0, runs);

            binding.Dispose();
            canExecute = true;
            owner.Click();
            Assert.Equal(0, runs);
        }

        [Fact]
        public void UnknownEventNameThrows()
        {
            var binding = new CommandBehaviorBinding();

            Assert.Throws<InvalidOperationException>(() => binding.BindEvent(new Owner(), "NoSuchEvent"));
        }
    }
}
