using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Tests.Agent
{
    /// <summary>
    /// A test's stand-in for an interface whose real class the build does not hold yet: each member
    /// that the test names answers through its function (getters are get_Name); any other member throws.
    /// </summary>
    internal sealed class InterfaceDouble<T> : RealProxy where T : class
    {
        private readonly Dictionary<string, Func<object[], object>> _answers = new Dictionary<string, Func<object[], object>>();

        public InterfaceDouble() : base(typeof(T)) { }

        public InterfaceDouble<T> On(string member, Func<object[], object> answer)
        {
            _answers[member] = answer;
            return this;
        }

        public T Object => (T)GetTransparentProxy();

        public override IMessage Invoke(IMessage message)
        {
            var call = (IMethodCallMessage)message;
            if (!_answers.TryGetValue(call.MethodName, out var answer))
                return new ReturnMessage(new NotSupportedException(typeof(T).Name + "." + call.MethodName), call);
            try
            {
                var result = answer(call.Args);
                var returns = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType;
                return new ReturnMessage(returns == typeof(void) ? null : result, null, 0, call.LogicalCallContext, call);
            }
            catch (Exception ex)
            {
                return new ReturnMessage(ex, call);
            }
        }
    }
}
