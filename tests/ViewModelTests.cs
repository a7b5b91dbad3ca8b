using System;
using caltevia.Common.WPF.MVVM.ViewModels.Base;
using Xunit;

namespace caltevia.Common.WPF.MVVM.Tests
{
    public class ViewModelTests
    {
        class TestDialog : DialogViewModelBase
        {
            public bool AllowAccept = true;

            protected override bool OnAccept()
            {
                return AllowAccept;
            }
        }

        interface IGreeter
        {
        }

        class Greeter : IGreeter
        {
        }

        class TestViewModel : ViewModelBase
        {
        }

        [Fact]
        public void AcceptCommandClosesWithTrue()
        {
            var dialog = new TestDialog();
            bool? closedWith = null;
            dialog.Closed += (s, e) => closedWith = e.Result;

            dialog.AcceptCommand.Execute(null);

            Assert.True(closedWith);
            Assert.True(dialog.Result);
        }

        [Fact]
        public void CancelCommandClosesWithFalse()
        {
            var dialog = new TestDialog();
            bool? closedWith = null;
            dialog.Closed += (s, e) => closedWith = e.Result;

            dialog.CancelCommand.Execute(null);

            Assert.False(closedWith);
            Assert.False(dialog.Result);
        }

        [Fact]
        public void AcceptIsDisabledByCanAcceptAndRefusedByOnAccept()
        {
            var dialog = new TestDialog();
            dialog.CanAccept = false;
            Assert.False(dialog.AcceptCommand.CanExecute(null));

            dialog.CanAccept = true;
            dialog.AllowAccept = false;
            bool closed = false;
            dialog.Closed += (s, e) => closed = true;

            dialog.AcceptCommand.Execute(null);

            Assert.False(closed);
            Assert.Null(dialog.Result);
        }

        [Fact]
        public void RequestCloseCommandRaisesRequestClose()
        {
            var viewModel = new ClosingViewModelBase();
            bool requested = false;
            viewModel.RequestClose += (s, e) => requested = true;

            viewModel.RequestCloseCommand.Execute(null);

            Assert.True(requested);
        }

        [Fact]
        public void RegisteredServiceComesBackFromGetService()
        {
            var viewModel = new TestViewModel();
            var greeter = new Greeter();

            Assert.Null(viewModel.GetService<IGreeter>());
            viewModel.ServiceLocator.RegisterService<IGreeter>(greeter);

            Assert.Same(greeter, viewModel.GetService<IGreeter>());
        }
    }
}
