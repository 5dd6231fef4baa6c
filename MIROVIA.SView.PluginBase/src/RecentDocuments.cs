/*
 * Wraps the list of recent-document gallery items that DocumentOperation fills and clears.
 */
using System.Collections.Generic;
using MIROVIA.SView.ControlData;

namespace MIROVIA.SView.PluginBase
{
    public class RecentDocuments
    {
        private List<RecentDocumentData> _controlDataCollection;

        public void Clear()
        {
            _controlDataCollection?.Clear();
        }

        public RecentDocuments()
        {
        }

        public List<RecentDocumentData> GalleryItemDataCollection
        {
            get
            {
                // The list is created lazily, so this property never returns null; Clear before
                // first access does nothing.
                if (_controlDataCollection == null)
                    _controlDataCollection = new List<RecentDocumentData>();
                return _controlDataCollection;
            }
        }
    }
}
