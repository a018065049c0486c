// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// NetOffice.Invoker's late-bound calls, done by reflection on the stand-in's objects.
using System;
using System.Linq;
using System.Reflection;

namespace NetOffice
{
    public static class Invoker
    {
        public static object PropertyGet(object comObject, string name, object[] paramsArray = null)
        {
            if (comObject == null)
                throw new ArgumentNullException(nameof(comObject));
            var args = paramsArray ?? new object[0];
            var prop = comObject.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == args.Length);
            if (prop == null)
                throw new MissingMemberException(comObject.GetType().Name, name);
            return prop.GetValue(comObject, args.Length == 0 ? null : args);
        }

        public static object SingleMethodReturn(object comObject, string name, object[] paramsArray = null)
        {
            if (comObject == null)
                throw new ArgumentNullException(nameof(comObject));
            var args = paramsArray ?? new object[0];
            var method = comObject.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
            if (method == null)
                throw new MissingMethodException(comObject.GetType().Name, name);
            try
            {
                return method.Invoke(comObject, args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                throw e.InnerException;
            }
        }
    }
}
