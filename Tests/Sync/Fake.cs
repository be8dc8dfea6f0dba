using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Tests.Sync
{
    /// <summary>
    /// Stands in for an interface in the synchronization tests: every call is recorded and answered
    /// by the given function; a call it does not answer gets the return type's default.
    /// </summary>
    internal class Fake<T> : RealProxy where T : class
    {
        private readonly Func<string, object[], object> _answer;

        public List<(string Method, object[] Args)> Calls { get; } = new List<(string, object[])>();

        public Fake(Func<string, object[], object> answer = null) : base(typeof(T)) => _answer = answer;

        public T Object => (T)GetTransparentProxy();

        public IEnumerable<object[]> CallsOf(string method) => Calls.Where(c => c.Method == method).Select(c => c.Args);

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            Calls.Add((call.MethodName, call.Args));
            var returnType = ((MethodInfo)call.MethodBase).ReturnType;
            var result = _answer?.Invoke(call.MethodName, call.Args);
            if (result == null && returnType.IsValueType && returnType != typeof(void))
                result = Activator.CreateInstance(returnType);
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }
    }
}
