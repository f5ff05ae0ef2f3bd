/*
 * Exception type whose three constructors pass an optional message and inner exception straight to
 * the base Exception.
 */
using System;

namespace CaldaRen
{
    public class BelvelinUserException:Exception
    {
        public BelvelinUserException()
        {
        }

        public BelvelinUserException(String message)
            : base(message)
        {

        }

        public BelvelinUserException(String message, Exception innerException)
            : base(message, innerException)
        {

        }
    }
}
