/*
 * Selection listener that passes each shape added to the selection to the Search page's
 * UpdateData. While no page is set, added shapes are ignored.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Extern;
using M3DCLI;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;

namespace MIROVIA.SView.Plugin.ViewCommand
{
    class SearchListener : Selector.Listener
    {
        public Search _searchPage { get; set; }

        public SearchListener()
        {

        }
        public override void OnAddShape(Selector selector, SShape shape)
        {
            if (_searchPage != null)
            {
                _searchPage.UpdateData(shape);
            }
        }
    }
}
