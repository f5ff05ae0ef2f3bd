/*
 * Tests the ViewCommand family of ICommand wrappers and the advisers attached to it through
 * AddAdvised. Recorder and Hooks log before, after and exception calls as strings, Wrapping logs
 * entry and exit around invocation.Proceed, and Validator lets a test change the validation result
 * between two executions. Each test builds a command, attaches advisers in a chosen order, drives
 * it only through ICommand, and compares the logged calls with the expected sequence.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Input;
using CaldaRen;
using Xunit;

namespace CaldaRen.Tests
{
    public class CommandTests
    {
        /// <summary>
        /// Implements all three hook kinds, so one list shows the relative order of before, after
        /// and exception calls.
        /// </summary>
        private class Recorder : IBeforeCommand, IAfterCommand, ICommandThrowsInterceptor
        {
            public readonly List<string> Calls = new List<string>();

            public void Before(object parameter) { Calls.Add("before " + parameter); }

            /// <summary>
            /// A null result is written as the word null, so an action that returns nothing shows
            /// up as "after null".
            /// </summary>
            public void After(object result) { Calls.Add("after " + (result ?? "null")); }

            public void AfterThrowing(Exception err) { Calls.Add("throw " + err.Message); }
        }

        private class Wrapping : ICommandInterceptor
        {
            public readonly List<string> Calls = new List<string>();

            /// <summary>
            /// Logs the parameter and the method name, lets Proceed run the rest of the chain, then
            /// logs "out" and hands back the same result.
            /// </summary>
            public object Invoke(IInvocation invocation)
            {
                Calls.Add("in " + invocation.Parameter + " " + invocation.Method.Name);
                object result = invocation.Proceed();
                Calls.Add("out");
                return result;
            }
        }

        private class Validator : IValidatable
        {
            /// <summary>
            /// Public and mutable so a test can flip the outcome between two executions of one
            /// command.
            /// </summary>
            public bool Pass;

            public bool IsPass() { return Pass; }
        }

        /// <summary>
        /// Has no exception hook, so it shows how a command behaves when only before and after
        /// hooks are attached.
        /// </summary>
        private class Hooks : IBeforeCommand, IAfterCommand
        {
            public readonly List<string> Calls = new List<string>();

            public void Before(object parameter) { Calls.Add("before " + parameter); }

            public void After(object result) { Calls.Add("after " + (result ?? "null")); }
        }

        [Fact]
        public void ViewCommand_RunsWithHooksAroundTheAction()
        {
            var done = new List<string>();
            // The predicate rejects only "no", so CanExecute("yes") is true and CanExecute("no")
            // is false.
            var command = new ViewCommand<string>(s => done.Add(s), s => s != "no");
            var hooks = new Recorder();
            var interceptor = new Wrapping();
            command.AddAdvised(hooks);
            command.AddAdvised(interceptor);
            ICommand asCommand = command;

            Assert.True(asCommand.CanExecute("yes"));
            Assert.False(asCommand.CanExecute("no"));
            asCommand.Execute("go");
            Assert.Equal(new[] { "go" }, done);
            Assert.Equal(new[] { "before go", "after null" }, hooks.Calls);
            // The interceptor sees the parameter "go" and the method name CommandExecute.
            Assert.Equal(new[] { "in go CommandExecute", "out" }, interceptor.Calls);
        }

        [Fact]
        public void ViewCommand_GenericFormsCastTheirParameters()
        {
            int sum = 0;
            // The two-argument form takes an object[] whose items are cast to string and int in
            // order: "ab" with 3 adds 2 * 3 = 6 to sum.
            ICommand two = new ViewCommand<string, int>((s, n) => sum += s.Length * n, (s, n) => n > 0);
            Assert.True(two.CanExecute(new object[] { "ab", 3 }));
            Assert.False(two.CanExecute(new object[] { "ab", 0 }));
            // A null parameter makes the two-argument form return false even though its predicate
            // always returns true.
            Assert.False(new ViewCommand<string, string>((a, b) => { }, (a, b) => true).CommandCanExecute(null));
            two.Execute(new object[] { "ab", 3 });
            Assert.Equal(6, sum);

            ICommand value = new ViewCommand<int>(n => sum = n, n => n > 1);
            // For an int parameter, null gives false while a predicate is set, but true when there
            // is none (next assert).
            Assert.False(value.CanExecute(null));
            Assert.True(new ViewCommand<int>(n => { }).CommandCanExecute(null));
            value.Execute(9);
            Assert.Equal(9, sum);

            int plain = 0;
            // plain starts at 0, so CanExecute is true at first and false after one Execute; the
            // second Execute still runs and plain ends at 2, so Execute does not check CanExecute.
            var basic = new ViewCommand(() => plain++, () => plain < 1);
            // No handler is attached (CommandManager is WPF's): raising reaches nobody and does not throw.
            basic.RaiseCanExecuteChanged();
            Assert.True(((ICommand)basic).CanExecute(null));
            ((ICommand)basic).Execute(null);
            Assert.False(((ICommand)basic).CanExecute(null));
            // A null action is refused when the command is built.
            Assert.Throws<ArgumentNullException>(() => new ViewCommand<int>(null));
            ((ICommand)basic).Execute(null);
            Assert.Equal(2, plain);
        }

        [Fact]
        public void ViewCommand_ExceptionHooksSwallowTheErrorAndSkipAfterHooks()
        {
            var command = new ViewCommand<string>(s => { throw new InvalidOperationException("broken " + s); });
            var hooks = new Recorder();
            command.AddAdvised(hooks);
            ((ICommand)command).Execute("x");
            // With an exception hook attached, the error goes to AfterThrowing, the after hook is
            // skipped and Execute returns without throwing.
            Assert.Equal(new[] { "before x", "throw broken x" }, hooks.Calls);

            // Without exception hooks the action's exception reaches the caller.
            var bare = new ViewCommand<string>(s => { throw new InvalidOperationException("bare"); });
            Assert.Throws<InvalidOperationException>(() => ((ICommand)bare).Execute("x"));
            var hooked = new ViewCommand<string>(s => { throw new InvalidOperationException("hooked"); });
            hooked.AddAdvised(new Hooks());
            // With only before and after hooks attached, the error surfaces wrapped in
            // TargetInvocationException, while the bare command above throws the original type.
            var error = Assert.Throws<TargetInvocationException>(() => ((ICommand)hooked).Execute("x"));
            Assert.Equal("hooked", error.InnerException.Message);
        }

        [Fact]
        public void ViewCommand_FailedValidationSkipsTheAction()
        {
            var done = new List<string>();
            var validator = new Validator();
            var command = new ViewCommand<string>(s => done.Add(s));
            var hooks = new Hooks();
            // The validation interceptor is added before the hooks, and the hooks still see both
            // executions.
            command.AddAdvised(new ValidationCommandInterceptor(validator));
            command.AddAdvised(hooks);

            ((ICommand)command).Execute("a");
            validator.Pass = true;
            ((ICommand)command).Execute("b");
            Assert.Equal(new[] { "b" }, done);
            // On failed validation the action is skipped and the after hook receives
            // VerificationFailure; once Pass is true the action runs and the after hook gets null.
            Assert.Equal(new[] { "before a", "after VerificationFailure", "before b", "after null" }, hooks.Calls);
        }
    }
}
