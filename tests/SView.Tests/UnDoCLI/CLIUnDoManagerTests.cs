extern alias M3DNative;
using System.Runtime.InteropServices;
using UnDoCLI;
using Xunit;
using Native = M3DNative::UnDo;

namespace SView.Tests.UnDoCLI
{
    /// <summary>The undo manager as the viewer creates it (over the engine stand-in).</summary>
    public class CLIUnDoManagerTests
    {
        [Fact]
        public unsafe void EngineRestore_ReachesRestoreListenersAndTheObjectsHook()
        {
            using (CLIUnDoManager manager = new CLIUnDoManager())
            {
                RestoredObject model = new RestoredObject();
                object parent = new object();
                manager.AddObject2CliObjectItem((void*)7, model);
                manager.AddObject2CliObjectItem((void*)8, parent);
                RestoreEventArgs heard = null;
                manager.RestoreEvent += (sender, e) => heard = e;

                // Undoing a delete, the engine calls through the pointer the manager handed it.
                Native.RestoreOperation operation = new Native.RestoreOperation
                {
                    m_eOperationType = Native.OperationType.OT_CREATE, m_eObjectType = Native.ObjectType.Instance,
                    m_pObject = (void*)7, m_pParentObject = (void*)8, m_iIndex = 2
                };
                M3DNative::std.RestoreOperationVector operations = new M3DNative::std.RestoreOperationVector
                {
                    _Myfirst = &operation, _Mylast = &operation + 1, _Myend = &operation + 1
                };
                RestoredDelegate restored = (RestoredDelegate)Marshal.GetDelegateForFunctionPointer(
                    manager.GetUnDoManager()->m_pfnRestored, typeof(RestoredDelegate));
                restored(&operations, Native.RestoreEvent.EndRestore);

                Assert.Equal(CLIRestoreEvent.EndRestore, heard.RestoreEvent);
                CLIRestoreOperationData data = (CLIRestoreOperationData)Assert.Single(heard.OperationDataA);
                Assert.Same(model, data.SObject);
                Assert.Same(parent, data.ParentSObject);
                Assert.Equal(CLIOperationType.Create, data.OperationType);
                Assert.Equal(2, data.SObjectIndex);
                Assert.Same(parent, model.RestoredUnder);
            }
        }

        private class RestoredObject : CLIUnDoObject
        {
            public object RestoredUnder;

            public override void UnDoCreateRestore(object cliObject, object cliParentObject)
            {
                RestoredUnder = cliParentObject;
            }
        }
    }
}
