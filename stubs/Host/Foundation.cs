// Stand-in for the host framework's foundation libraries (functors, forests, results, object factory,
// STA invoker, message handler) and for the COM message dispatch server, whose class is not registered
// here: creating it throws COMException REGDB_E_CLASSNOTREG, as on Windows without that server. Not the real host code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace torneTec.Common.Foundation.BasicDataStructureInterfaces
{
    public delegate void VoidFunctor<T1, T2>(T1 t1, T2 t2);

    public interface IFunction<TIn, TOut>
    {
        TOut Apply(TIn input);
    }

    /// <summary>Answers from a table of named values; unknown names give null.</summary>
    public sealed class MapFunction : IFunction<string, object>
    {
        private readonly IDictionary<string, object> values;
        public MapFunction(IDictionary<string, object> values) { this.values = values; }
        public object Apply(string input) { object value; return values.TryGetValue(input, out value) ? value : null; }
    }

    public interface IResult
    {
        bool Succeeded { get; }
    }

    public sealed class Result : IResult
    {
        public static readonly IResult Success = new Result(true);
        public static readonly IResult Failure = new Result(false);
        private Result(bool succeeded) { Succeeded = succeeded; }
        public bool Succeeded { get; }
        public static IResult Of(bool succeeded) { return succeeded ? Success : Failure; }
    }

    public interface IForest<T>
    {
        IEnumerable<T> TopNodes { get; }
        IEnumerable<T> Children(T parent);
    }

    public sealed class ForestChangedEventArgs<T> : EventArgs
    {
        public ForestChangedEventArgs(bool topNodesChanged, IEnumerable<T> childrenChanged)
        {
            TopNodesChanged = topNodesChanged;
            ChildrenChanged = childrenChanged;
        }
        public bool TopNodesChanged { get; }
        /// <summary>The parents whose children changed, or null.</summary>
        public IEnumerable<T> ChildrenChanged { get; }
    }

    /// <summary>Marks an object that creates objects by type name (the host's feature manager may be one).</summary>
    public interface IObjectFactory
    {
    }
}

namespace torneTec.Common.Foundation.BasicDataStructureInterfaces.TypeFactories
{
    public static class ObjectFactoryTypeNames
    {
        /// <summary>The COM service provider of the host; not present outside the host.</summary>
        public const string ServiceProvider = "torneTec.Common.ServiceProvider.SpServiceProvider, torneTec.Common.ServiceProvider";
    }

    public static class Factory
    {
        /// <summary>Creates an instance of the named type, or null when that type cannot be loaded here.</summary>
        public static T CreateObjectQualified<T>(string qualifiedTypeName) where T : class
        {
            Type type = Type.GetType(qualifiedTypeName, false);
            return type == null ? null : Activator.CreateInstance(type) as T;
        }
    }
}

namespace torneTec.Common.Foundation.BasicDataStructures.Enumerable
{
    public sealed class EmptyEnumerable<T> : IEnumerable<T>
    {
        public IEnumerator<T> GetEnumerator() { return System.Linq.Enumerable.Empty<T>().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

namespace torneTec.Common.Foundation.Misc
{
    public static class DynamicDelegateInvoker
    {
        /// <summary>Calls each handler in turn; an exception of one handler goes to onException and the others still run.</summary>
        public static void InvokeEvent<TArgs, TException>(EventHandler<TArgs> handlers, object sender, TArgs args, Action<TException> onException)
            where TException : Exception
        {
            if (handlers == null) return;
            foreach (EventHandler<TArgs> handler in handlers.GetInvocationList())
            {
                try { handler(sender, args); }
                catch (TException ex) { onException(ex); }
            }
        }
    }
}

namespace torneTec.Common.Automation
{
    /// <summary>Runs automation calls on a single-threaded apartment thread when the caller is not on one.</summary>
    public sealed class STAInvoker
    {
        public delegate T STACallWrapper<T>();
        public delegate TResult STACallWrapper<TResult, T1>(T1 arg1);
        public delegate void STACallWrapperVoid();
        public delegate void STACallWrapperVoid<T1>(T1 arg1);
        public delegate void STACallWrapperVoid<T1, T2, T3, T4>(T1 arg1, T2 arg2, T3 arg3, T4 arg4);

        public bool InvokeRequired
        {
            get { return Thread.CurrentThread.GetApartmentState() != ApartmentState.STA; }
        }

        public T Call<T>(STACallWrapper<T> method) { T result = default(T); Run(() => result = method()); return result; }
        public TResult Call<TResult, T1>(STACallWrapper<TResult, T1> method, T1 arg1) { TResult result = default(TResult); Run(() => result = method(arg1)); return result; }
        public void Call(STACallWrapperVoid method) { Run(() => method()); }
        public void Call<T1>(STACallWrapperVoid<T1> method, T1 arg1) { Run(() => method(arg1)); }
        public void Call<T1, T2, T3, T4>(STACallWrapperVoid<T1, T2, T3, T4> method, T1 arg1, T2 arg2, T3 arg3, T4 arg4) { Run(() => method(arg1, arg2, arg3, arg4)); }

        private static void Run(Action action)
        {
            Exception failure = null;
            Thread thread = new Thread(() => { try { action(); } catch (Exception ex) { failure = ex; } });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null) throw failure;
        }
    }

    /// <summary>Brackets an automation call; nothing in the stand-ins depends on it being set.</summary>
    public sealed class AutomationFlag : IDisposable
    {
        public AutomationFlag(bool set) { }
        public void Dispose() { }
    }
}

namespace torneTec.Common.MessageHandler
{
    public enum Severity { Info, Warning, Error, Question }

    public enum DialogFormat { None, OneButtonOk, OneButtonError, TwoButtonYesNoWarning }

    public enum DialogResultCode { None, Ok, Yes, No }

    public abstract class BaseMessage
    {
        private readonly List<object> parameters = new List<object>();
        protected BaseMessage(Severity severity) { Severity = severity; }
        public Severity Severity { get; }
        public string ModuleName { get; set; }
        public int MainModuleNumber { get; set; }
        public int SubModuleNumber { get; set; }
        public int MessageCode { get; set; }
        public DialogFormat DialogFormat { get; set; }
        /// <summary>The platform instance the message is about.</summary>
        public string InstanceName { get; set; }
        public void AddParameter(object parameter) { parameters.Add(parameter); }

        public override string ToString()
        {
            return string.Format("{0} {1} {2} {3}/{4} #{5} [{6}]{7}", Severity, GetType().Name, ModuleName, MainModuleNumber, SubModuleNumber,
                MessageCode, string.Join(" | ", parameters), InstanceName == null ? string.Empty : " (" + InstanceName + ")");
        }
    }
}

namespace torneTec.Common.MessageHandler.MessageWrapper
{
    /// <summary>The host's message output: writes each message to the console; questions are answered there.</summary>
    public sealed class MessageWrapper
    {
        private readonly int subModuleNumber;

        public MessageWrapper(int subModuleNumber) { this.subModuleNumber = subModuleNumber; }

        public interface IContext : IDisposable
        {
        }

        public DialogResultCode Submit(BaseMessage message)
        {
            if (message.SubModuleNumber == 0) message.SubModuleNumber = subModuleNumber;
            Console.WriteLine(message);
            if (message.DialogFormat != DialogFormat.TwoButtonYesNoWarning) return DialogResultCode.Ok;
            Console.Write("(y/n) ");
            string answer = (Console.ReadLine() ?? string.Empty).Trim().ToLowerInvariant();
            return answer == "y" || answer == "yes" ? DialogResultCode.Yes : DialogResultCode.No;
        }

        /// <summary>Shows a progress message for the time of an operation.</summary>
        public IContext CreateLazyContext(BaseMessage message)
        {
            Submit(message);
            return new Context();
        }

        private sealed class Context : IContext
        {
            public void Dispose() { }
        }
    }
}

namespace torneTec.Common.CmnDSMessageDispatchServer2
{
    public interface IDsMessageDispatcher
    {
        void AdviseByIp(int ipAddress, out int filterId);
        void Unadvise(int filterId);
    }

    /// <summary>
    /// Stand-in for the COM class of the message dispatch server. That server is a COM server of the host
    /// that is not registered here, so creating it fails as on Windows without it: REGDB_E_CLASSNOTREG.
    /// </summary>
    public class MessageDispatcherClass : IDsMessageDispatcher
    {
        public MessageDispatcherClass()
        {
            throw new COMException("Class not registered", unchecked((int)0x80040154));
        }

        public void AdviseByIp(int ipAddress, out int filterId) { throw new NotSupportedException(); }
        public void Unadvise(int filterId) { throw new NotSupportedException(); }
    }
}
