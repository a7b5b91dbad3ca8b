using System;
using caltevia.Common.WPF.MVVM.Services;
using caltevia.Common.WPF.MVVM.ViewModels.Base;
using Xunit;

namespace caltevia.Common.WPF.MVVM.Tests
{
    public class ShellWindowViewModelBaseTests
    {
        class TestShell : ShellWindowViewModelBase
        {
            public void Send(string message, ClosableViewViewModelBase child)
            {
                Messenger.NotifyColleagues(message, child);
            }

            public void Open(ClosableViewViewModelBase child)
            {
                OpenChildWindow(child);
            }
        }

        class Child : ClosableViewViewModelBase
        {
            public bool MayClose = true;

            public override bool PrepareClose()
            {
                return MayClose;
            }
        }

        [Fact]
        public void ChildOpenedThroughMessengerIsSelected()
        {
            var shell = new TestShell();
            var child = new Child();

            shell.Send(MessageToken.ShellWindow.RequestOpenChildWindow, child);

            Assert.Same(child, shell.SelectedChildWindowViewModel);
            Assert.Contains(child, shell.ChildWindowViewModels);
        }

        [Fact]
        public void OpeningAnOpenChildAgainDoesNotListItTwice()
        {
            var shell = new TestShell();
            var first = new Child();
            var second = new Child();
            shell.Open(first);
            shell.Open(second);

            shell.Open(first);

            Assert.Equal(2, shell.ChildWindowViewModels.Count);
            Assert.Same(first, shell.SelectedChildWindowViewModel);
        }

        [Fact]
        public void ClosingActiveChildFallsBackToThePreviousOne()
        {
            var shell = new TestShell();
            var first = new Child();
            var second = new Child();
            shell.Open(first);
            shell.Open(second);

            shell.CloseActiveChildWindowCommand.Execute(null);

            Assert.DoesNotContain(second, shell.ChildWindowViewModels);
            Assert.Same(first, shell.SelectedChildWindowViewModel);
        }

        [Fact]
        public void SwitchingBackAndForthKeepsOtherChildrenInTheHistory()
        {
            var shell = new TestShell();
            var other = new Child();
            var first = new Child();
            var second = new Child();
            shell.Open(other);
            shell.Open(first);
            shell.Open(second);
            for (int i = 0; i < 10; i++)
            {
                shell.Open(first);
                shell.Open(second);
            }

            shell.Send(MessageToken.ShellWindow.RequestCloseChildWindow, second);
            shell.Send(MessageToken.ShellWindow.RequestCloseChildWindow, first);

            Assert.Same(other, shell.SelectedChildWindowViewModel);
        }

        [Fact]
        public void ChildClosedThroughMessengerIsRemoved()
        {
            var shell = new TestShell();
            var child = new Child();
            shell.Open(child);

            shell.Send(MessageToken.ShellWindow.RequestCloseChildWindow, child);

            Assert.Empty(shell.ChildWindowViewModels);
            Assert.Null(shell.SelectedChildWindowViewModel);
        }

        [Fact]
        public void PrepareCloseReturningFalseKeepsTheChild()
        {
            var shell = new TestShell();
            var child = new Child { MayClose = false };
            shell.Open(child);

            shell.CloseActiveChildWindowCommand.Execute(null);

            Assert.Contains(child, shell.ChildWindowViewModels);
            Assert.Same(child, shell.SelectedChildWindowViewModel);
        }

        [Fact]
        public void CloseActiveChildIsDisabledForAnUnclosableChildOrNone()
        {
            var shell = new TestShell();
            Assert.False(shell.CloseActiveChildWindowCommand.CanExecute(null));

            var child = new Child { IsClosable = false };
            shell.Open(child);

            Assert.False(shell.CloseActiveChildWindowCommand.CanExecute(null));
        }

        [Fact]
        public void OpeningNullThrows()
        {
            var shell = new TestShell();

            Assert.Throws<ArgumentException>(() => shell.Open(null));
        }
    }
}
