/*
 * An interceptor that lets a command run only when its validator passes. Otherwise the call is
 * skipped and NotPassValue is returned as the result. Without a validator, every call proceeds.
 */
namespace CaldaRen
{
    public class ValidationCommandInterceptor : ICommandInterceptor
    {
        private readonly IValidatable validator;
        public const string NotPassValue = "VerificationFailure";

        public ValidationCommandInterceptor(IValidatable validator)
        {
            this.validator = validator;
        }

        object ICommandInterceptor.Invoke(IInvocation invocation)
        {
            if (this.validator == null)
            {
                return invocation.Proceed();
            }
            return this.validator.IsPass() ? invocation.Proceed() : NotPassValue;
        }
    }
}
