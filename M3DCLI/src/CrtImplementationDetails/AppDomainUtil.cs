/*
 * Keeps a process-wide stack of cleanup handlers and runs them when the current application domain
 * unloads or the process exits. The static constructor builds the single instance, and that
 * instance's constructor subscribes one handler to both DomainUnload and ProcessExit. AddHandler
 * pushes handlers and SingletonDomainUnload invokes them. Both take the same static lock, so a
 * push cannot interleave with a run.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Security.Permissions;
using System.Threading;

namespace CrtImplementationDetails
{
    internal class ModuleUninitializer : System.Collections.Stack
    {
        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool gotLock = false;

            RuntimeHelpers.PrepareConstrainedRegions();

            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();

                // Enter sets gotLock only once the lock is held, so the finally block releases the
                // lock only if it was actually taken.
                Monitor.Enter(@lock, ref gotLock);

                // Prepares the handler ahead of time so it can run at unload without further
                // compilation.
                RuntimeHelpers.PrepareDelegate(handler);

                Push(handler);
            }
            finally
            {
                if (gotLock)
                {
                    Monitor.Exit(@lock);
                }
            }
        }


        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler handler;

            handler = new EventHandler(SingletonDomainUnload);

            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        [PrePrepareMethodAttribute()]
        [SecurityCritical()]
        private void SingletonDomainUnload(System.Object source, EventArgs arguments)
        {
            bool gotLock = false;

            RuntimeHelpers.PrepareConstrainedRegions();

            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();

                Monitor.Enter(@lock, ref gotLock);

                // Stack enumeration yields the newest handler first, and nothing is popped.
                // Handlers therefore run in reverse order of registration and stay on the stack
                // afterwards.
                foreach (EventHandler handler in this)
                {
                    handler(source, arguments);
                }
            }
            finally
            {
                if (gotLock)
                {
                    Monitor.Exit(@lock);
                }
            }
        }


        [SecurityCritical()]
        static ModuleUninitializer()
        {
            ModuleUninitializer._ModuleUninitializer = new ModuleUninitializer();
        }

        internal static ModuleUninitializer _ModuleUninitializer;


        private static object @lock = new object();
    }

    [Serializable()]
    internal class OpenMPWithMultipleAppdomainsException : Exception
    {
        protected OpenMPWithMultipleAppdomainsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
        public OpenMPWithMultipleAppdomainsException() : base()
        {
        }
    }
}
