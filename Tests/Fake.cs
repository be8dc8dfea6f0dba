/*
 * Creates an object of interface T whose every call goes through Invoke, which records the call
 * and picks the result. Answers set with On take precedence over the function given to the
 * constructor. Only when there is no such function do Set and the property setters feed the
 * getters. Tests read back what happened through Calls, CallsOf and Get.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading.Tasks;

namespace Tests
{
    /// <summary>
    /// A test double of an interface: it records its calls, properties keep what is set on them, the methods given with
    /// On answer as told, and every other method returns its type's empty value (a finished task).
    /// </summary>
    internal sealed class Fake<T> : RealProxy where T : class
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();
        private readonly Dictionary<string, Func<object[], object>> _answers = new Dictionary<string, Func<object[], object>>();

        /// <summary>
        /// When set, this answers every method not given with On, property accessors included, so
        /// the property store is then bypassed.
        /// </summary>
        private readonly Func<string, object[], object> _answer;

        /// <summary>
        /// Object is the transparent proxy, and calls on it arrive at Invoke.
        /// </summary>
        public Fake() : base(typeof(T)) => Object = (T)GetTransparentProxy();

        /// <summary>Every method is answered by the function (by name); a null answer gives the empty value.</summary>
        public Fake(Func<string, object[], object> answer) : this() => _answer = answer;

        public List<(string Method, object[] Args)> Calls { get; } = new List<(string, object[])>();

        /// <summary>
        /// Matches by method name only, so calls of all overloads come back together, in call
        /// order.
        /// </summary>
        public IEnumerable<object[]> CallsOf(string method) => Calls.Where(c => c.Method == method).Select(c => c.Args);

        public T Object { get; }

        public Fake<T> Set(string property, object value)
        {
            _properties[property] = value;
            return this;
        }

        public Fake<T> On(string method, Func<object[], object> answer)
        {
            _answers[method] = answer;
            return this;
        }

        public object Get(string property) => _properties.TryGetValue(property, out var value) ? value : null;

        /// <summary>
        /// Property accessors are handled by name: set_X stores its argument under X, and get_X
        /// returns that value, or the empty value when nothing was stored.
        /// </summary>
        public override IMessage Invoke(IMessage message)
        {
            var call = (IMethodCallMessage)message;
            var method = (MethodInfo)call.MethodBase;
            object result;
            // Calls declared on object are not recorded. Equals compares its argument with the
            // proxy by reference, GetHashCode gives this Fake's identity hash, and any other such
            // call returns T's name.
            if (method.DeclaringType != typeof(object))
                Calls.Add((method.Name, call.Args));
            if (method.DeclaringType == typeof(object))
                result = method.Name == nameof(Equals) ? ReferenceEquals(Object, call.Args[0])
                    : method.Name == nameof(GetHashCode) ? RuntimeHelpers.GetHashCode(this)
                    : (object)typeof(T).Name;
            else if (_answers.TryGetValue(method.Name, out var answer) || _answer != null)
            {
                try
                {
                    // Answers are looked up by name, so one answer serves every overload. A null
                    // from the constructor's function becomes the empty value, but a null from an
                    // On answer is returned as it is.
                    result = answer != null ? answer(call.Args) : _answer(method.Name, call.Args) ?? Empty(method.ReturnType);
                }
                catch (Exception exception) when (typeof(Task).IsAssignableFrom(method.ReturnType))
                {
                    // As an async method fails: Mono's proxy could only pass on a serializable exception.
                    result = method.ReturnType == typeof(Task) ? Task.FromException(exception)
                        : typeof(Task).GetMethods().First(m => m.Name == nameof(Task.FromException) && m.IsGenericMethod)
                            .MakeGenericMethod(method.ReturnType.GetGenericArguments()[0]).Invoke(null, new object[] { exception });
                }
                catch (Exception exception)
                {
                    // For a method that does not return a task, the exception is thrown to the
                    // caller through the return message.
                    return new ReturnMessage(exception, call);
                }
            }
            else if (method.Name.StartsWith("set_"))
                result = _properties[method.Name.Substring(4)] = call.Args[0];
            else if (method.Name.StartsWith("get_") && _properties.TryGetValue(method.Name.Substring(4), out var value))
                result = value;
            else
                result = Empty(method.ReturnType);
            // A void method gets null whatever result holds, and no out arguments are returned.
            return new ReturnMessage(method.ReturnType == typeof(void) ? null : result, null, 0, call.LogicalCallContext, call);
        }

        /// <summary>
        /// Gives the value a call returns when nothing else answers: a finished Task, or for
        /// Task&lt;X&gt; a finished task holding Empty(X), so Task&lt;int&gt; yields 0 and
        /// Task&lt;List&lt;string&gt;&gt; yields null. Other value types get their default, and
        /// reference types and void get null.
        /// </summary>
        private static object Empty(Type type)
        {
            if (type == typeof(Task))
                return Task.CompletedTask;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
            {
                var inner = type.GetGenericArguments()[0];
                return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(inner).Invoke(null, new[] { Empty(inner) });
            }
            return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
        }
    }
}
