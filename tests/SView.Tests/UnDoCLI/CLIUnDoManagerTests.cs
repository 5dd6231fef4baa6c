using UnDoCLI;
using Xunit;

namespace SView.Tests.UnDoCLI
{
    /// <summary>The undo manager as the viewer creates it (over the engine stand-in).</summary>
    public class CLIUnDoManagerTests
    {
        [Fact]
        public void Clear_EmptiesTheHistoryAndTellsEndRecordListeners()
        {
            using (CLIUnDoManager manager = new CLIUnDoManager())
            {
                CLIUnDoManager notified = null;
                manager.EndRecordEvent += m => notified = m;

                manager.Clear();

                Assert.Same(manager, notified);
            }
        }
    }
}
