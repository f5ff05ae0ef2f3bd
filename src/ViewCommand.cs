/*
 * A WPF ICommand that runs a delegate, with generic variants that take the command parameter
 * either as one typed value or as a two-element object array. CanExecuteChanged handlers are kept
 * as weak references through CommandManagerHelper and, unless automatic requery is disabled, are
 * also subscribed to CommandManager.RequerySuggested. Once hooks have been added through
 * AddAdvised, ICommand.Execute runs CommandExecute by reflection inside a CommandExecutor, so the
 * before, interceptor, after and exception hooks wrap the call. Without hooks, it calls
 * CommandExecute directly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Reflection;

namespace CaldaRen
{
    /// <summary>
    /// 处理用户交互命令
    /// </summary>
    public class ViewCommand : ICommand
    {
        /// <summary>
        /// 执行方法委托
        /// </summary>
        private readonly Action executeMethod;

        /// <summary>
        /// 能否执行判定
        /// </summary>
        private readonly Func<bool> canExecuteMethod;

        /// <summary>
        /// 是否禁用CommandManager的自动重新查询
        /// </summary>
        private bool isAutomaticRequeryDisabled = false;

        /// <summary>
        /// 事件管理池
        /// </summary>
        private List<WeakReference> canExecuteChangedHandlers;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="executeMethod"></param>
        public ViewCommand(Action executeMethod)
            : this(executeMethod, null, false)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="executeMethod"></param>
        /// <param name="canExecuteMethod"></param>
        public ViewCommand(Action executeMethod, Func<bool> canExecuteMethod)
            : this(executeMethod, canExecuteMethod, false)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="executeMethod"></param>
        /// <param name="canExecuteMethod"></param>
        /// <param name="isAutomaticRequeryDisabled"></param>
        public ViewCommand(Action executeMethod, Func<bool> canExecuteMethod, bool isAutomaticRequeryDisabled)
        {
            this.executeMethod = executeMethod;
            this.canExecuteMethod = canExecuteMethod;

            this.isAutomaticRequeryDisabled = isAutomaticRequeryDisabled;
        }

        /// <summary>
        /// Created on the first AddAdvised call. While it is null, Execute skips the hook machinery
        /// entirely.
        /// </summary>
        private ICommandAdvisor commandAdvisor;

        public void AddAdvised(ICommandAdvised advised)
        {
            if(commandAdvisor == null)
            {
                commandAdvisor = new CommandAdvisor();
            }
            commandAdvisor.AddAdvised(advised);
        }

        /// <summary>
        /// 是否禁止更新
        /// </summary>
        public bool IsAutomaticRequeryDisabled
        {
            get
            {
                return this.isAutomaticRequeryDisabled;
            }
            set
            {
                // When the flag changes, handlers already in the weak list are moved off
                // RequerySuggested or back onto it, so the subscription matches the new setting.
                if (this.isAutomaticRequeryDisabled != value)
                {
                    if (value)
                    {
                        CommandManagerHelper.RemoveHandlersFromRequerySuggested(this.canExecuteChangedHandlers);
                    }
                    else
                    {
                        CommandManagerHelper.AddHandlersToRequerySuggested(this.canExecuteChangedHandlers);
                    }
                    this.isAutomaticRequeryDisabled = value;
                }
            }
        }

        /// <summary>
        /// 手动触发CanExecuteChanged执行
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            OnCanExecuteChanged();
        }

        /// <summary>
        /// 当CanExecuteChanged执行
        /// </summary>
        protected virtual void OnCanExecuteChanged()
        {
            // Raises only through the weak handler list, so a manual raise works even when
            // automatic requery is disabled.
            CommandManagerHelper.CallWeakReferenceHandlers(this.canExecuteChangedHandlers);
        }

        /// <summary>
        /// 命令是否执行
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public virtual bool CommandCanExecute(object parameter)
        {
            // With no predicate, the command is always executable.
            return (this.canExecuteMethod == null || this.canExecuteMethod());
        }

        /// <summary>
        /// 命令执行
        /// </summary>
        /// <param name="parameter"></param>
        public virtual void CommandExecute(object parameter)
        {
            // The generic subclasses pass null here through the base constructor and override this
            // method, so this delegate stays unused for them.
            if (this.executeMethod != null)
            {
                this.executeMethod();
            }
        }

        /// <summary>
        /// 执行态改变事件
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                if (!this.isAutomaticRequeryDisabled)
                {
                    // Each handler goes to RequerySuggested unless requery is disabled, and always
                    // goes to the weak list. The IsAutomaticRequeryDisabled setter uses the weak
                    // list to move handlers later.
                    CommandManager.RequerySuggested += value;
                }
                CommandManagerHelper.AddWeakReferenceHandler(ref this.canExecuteChangedHandlers, value, 2);
            }
            remove
            {
                if (!this.isAutomaticRequeryDisabled)
                {
                    // The setter keeps RequerySuggested in step with the flag, so this removal
                    // matches whatever the add did.
                    CommandManager.RequerySuggested -= value;
                }
                CommandManagerHelper.RemoveWeakReferenceHandler(this.canExecuteChangedHandlers, value);
            }
        }

        #region ICommand 成员
        /// <summary>
        /// 命令是否执行接口
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        bool ICommand.CanExecute(object parameter)
        {
            return CommandCanExecute(parameter);
        }

        /// <summary>
        /// 命令执行
        /// </summary>
        /// <param name="parameter"></param>
        void ICommand.Execute(object parameter)
        {
            if (commandAdvisor == null)
            {
                // The plain path, with no hooks: the parameter goes straight to the virtual
                // CommandExecute.
                CommandExecute(parameter);
                return;
            }
            else
            {
                // Looks up CommandExecute on the runtime type, so a subclass override is the one
                // invoked. A subclass must not add a second public method with this name, or the
                // lookup by name alone becomes ambiguous and throws.
                MethodInfo method = GetType().GetMethod("CommandExecute");
                // The parameter travels inside the invocation, so the before hooks see it and the
                // interceptor decides whether CommandExecute runs at all.
                IInvocation invocation = new CommandInvocation(method, parameter, this);
                ICommandExecutor commandExecutor = new CommandExecutor(invocation, this.commandAdvisor);
                commandExecutor.Execute();
            } 
        }
        #endregion
    }

    /// <summary>
    /// 泛型类型命令
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ViewCommand<T> : ViewCommand
    {
        /// <summary>
        /// 执行方法委托
        /// </summary>
        private readonly Action<T> executeMethod = null;

        /// <summary>
        /// 能否执行判定
        /// </summary>
        private readonly Func<T, bool> canExecuteMethod = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="executeMethod"></param>
        public ViewCommand(Action<T> executeMethod)
            : this(executeMethod, null, false)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="executeMethod"></param>
        /// <param name="canExecuteMethod"></param>
        public ViewCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
            : this(executeMethod, canExecuteMethod, false)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="executeMethod"></param>
        /// <param name="canExecuteMethod"></param>
        /// <param name="isAutomaticRequeryDisabled"></param>
        public ViewCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod, bool isAutomaticRequeryDisabled)
            : base(null, null, isAutomaticRequeryDisabled)
        {
            // The base receives null delegates, and this type keeps its own typed ones. Unlike the
            // base class, a missing execute delegate is rejected here.
            if (executeMethod == null)
            {
                throw new ArgumentNullException("executeMethod");
            }

            this.executeMethod = executeMethod;
            this.canExecuteMethod = canExecuteMethod;
        }

        /// <summary>
        /// 命令是否执行
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public override bool CommandCanExecute(object parameter)
        {
            // A null parameter cannot become a value-type T, so the command is executable only
            // when no predicate was given. For example, a ViewCommand<int> whose parameter is
            // still null reports false while it has a predicate.
            if (parameter == null && typeof(T).IsValueType)
            {
                return (this.canExecuteMethod == null);
            }
            // (T)parameter is an unboxing or reference cast and not a conversion. A parameter of
            // another type throws InvalidCastException, so the string "5" does not become the int
            // 5.
            return (this.canExecuteMethod == null || this.canExecuteMethod((T)parameter));
        }

        /// <summary>
        /// 命令执行
        /// </summary>
        /// <param name="parameter"></param>
        public override void CommandExecute(object parameter)
        {
            if (this.executeMethod != null)
            {
                // The same cast rules apply. A null parameter with a value-type T throws when it
                // is unboxed.
                this.executeMethod((T)parameter);
            }
        }
    }

    /// <summary>
    /// 泛型类型命令
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ViewCommand<T, U> : ViewCommand
    {
        /// <summary>
        /// 执行方法委托
        /// </summary>
        private readonly Action<T, U> executeMethod = null;

        /// <summary>
        /// 能否执行判定
        /// </summary>
        private readonly Func<T, U, bool> canExecuteMethod = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="executeMethod"></param>
        public ViewCommand(Action<T, U> executeMethod)
            : this(executeMethod, null, false)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="executeMethod"></param>
        /// <param name="canExecuteMethod"></param>
        public ViewCommand(Action<T, U> executeMethod, Func<T, U, bool> canExecuteMethod)
            : this(executeMethod, canExecuteMethod, false)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="executeMethod"></param>
        /// <param name="canExecuteMethod"></param>
        /// <param name="isAutomaticRequeryDisabled"></param>
        public ViewCommand(Action<T, U> executeMethod, Func<T, U, bool> canExecuteMethod, bool isAutomaticRequeryDisabled)
            : base(null, null, isAutomaticRequeryDisabled)
        {
            // As in the one-parameter variant, the base gets null delegates, and a missing execute
            // delegate is rejected.
            if (executeMethod == null)
            {
                throw new ArgumentNullException("executeMethod");
            }

            this.executeMethod = executeMethod;
            this.canExecuteMethod = canExecuteMethod;
        }

        /// <summary>
        /// 命令是否执行
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public override bool CommandCanExecute(object parameter)
        {
            // The parameter must be an object array whose first two elements are the T and U
            // values, for example new object[] { 3, "a" } for ViewCommand<int, string>. A null
            // parameter means executable only when there is no predicate.
            if (parameter == null)
            {
                return (this.canExecuteMethod == null);
            }
            return (this.canExecuteMethod == null || this.canExecuteMethod((T)((object[])parameter)[0], (U)((object[])parameter)[1]));
        }

        /// <summary>
        /// 命令执行
        /// </summary>
        /// <param name="parameter"></param>
        public override void CommandExecute(object parameter)
        {
            if (this.executeMethod != null)
            {
                // Extra array elements are ignored. A shorter array, or a parameter that is not an
                // object array, throws.
                this.executeMethod((T)((object[])parameter)[0], (U)((object[])parameter)[1]);
            }
        }
    }

}
