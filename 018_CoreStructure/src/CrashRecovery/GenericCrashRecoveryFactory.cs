/*
 * Closes the abstract recovery factory over one type, so that it claims recovery info of exactly
 * type T.
 */
using Helpers;
using System;

namespace CoreStructure.CrashRecovery
{
    public class GenericCrashRecoveryFactory<T> : IBardCrashRecoveryFactory
    {
        /// <summary>
        /// The base constructor throws ArgumentNullException when config is null.
        /// </summary>
        public GenericCrashRecoveryFactory(IBardRecoveryConfiguration config, ILoggedUserContext loggedUserContext) : base(config, loggedUserContext)
        {
        }

        /// <summary>
        /// CanHandleType compares with ==, so a subclass of T is not matched.
        /// </summary>
        protected override Type SupportedType => typeof(T);
    }
}
