/*
 * Wraps a native timeline pointer together with the animation wrapper that owns it. Key frame
 * ticks are read and written straight through the native key array, and ranges are wrapped as
 * CLISTimelineRange objects. Drag adjustments go to the native Adjust after managed lists are
 * turned into pinned int arrays and a stack buffer of range pointers. Disposal releases nothing
 * native.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using NS_SimulationAnimation;

namespace AnimationDesignerCLI
{
    public class CLISTimeline : IDisposable
    {
        /// <summary>
        /// When this is null, the list getters return null or an empty list, GetKeyFrameByIndex
        /// returns 0, and the setters and Adjust do nothing.
        /// </summary>
        private unsafe CSTimeline* m_pSTimeline;
        private CLISAnimation m_Animation;

        /// <summary>
        /// Both arguments are stored as given, with no null check.
        /// </summary>
        public unsafe CLISTimeline(CLISAnimation cliAnimation, CSTimeline* pSTimeline)
        {
            this.m_pSTimeline = pSTimeline;
            this.m_Animation = cliAnimation;
        }

        private void Cleanup()
        {
            // 又不需要处理
        }

        public unsafe CSTimeline* GetSTimeline()
        {
            return m_pSTimeline;
        }

        public CLISAnimation GetAnimation()
        {
            return this.m_Animation;
        }

        public unsafe ArrayList GetKeyFrames()
        {
            // A null pointer gives null here, while GetTimelineRange gives an empty list in the
            // same case.
            if (m_pSTimeline == null)
            {
                return null;
            }
            int index;
            int keyNumber;
            ArrayList keyFrames = new ArrayList();

            keyNumber = NativeMethods.CSTimeline_GetKeyNumber(m_pSTimeline);
            int* pKeyTick = NativeMethods.CSTimeline_GetKeyFrames(m_pSTimeline);
            for (index = 0; index < keyNumber; index++)
            {
                // Each tick is boxed as an int, so callers unbox the items as int.
                keyFrames.Add(*(pKeyTick + index));
            }

            return keyFrames;
        }

        public unsafe int GetKeyFrameByIndex(int index)
        {
            CSTimeline* pSTimeline = this.m_pSTimeline;
            // The index is checked against the native key count, so with 3 keys an index of 3
            // returns 0, the same value as a real tick of 0.
            if (pSTimeline != null && index >= 0 && index < NativeMethods.CSTimeline_GetKeyNumber(pSTimeline))
            {
                return *(NativeMethods.CSTimeline_GetKeyFrames(this.m_pSTimeline) + index);
            }
            return 0;
        }

        public unsafe void SetKeyFrameByIndex(int index, int nTick)
        {
            CSTimeline* pSTimeline = this.m_pSTimeline;
            // An out-of-range index is ignored and nothing is reported.
            if (pSTimeline != null && index >= 0 && index < NativeMethods.CSTimeline_GetKeyNumber(pSTimeline))
            {
                *(NativeMethods.CSTimeline_GetKeyFrames(this.m_pSTimeline) + index) = nTick;
            }
        }

        //时间线上的各段范围
        public unsafe ArrayList GetTimelineRange()
        {
            ArrayList ranges = new ArrayList();
            if (m_pSTimeline == null) return ranges;
            int iCount = m_pSTimeline->GetRangeNumber();
            for (int i = 0; i < iCount; i++)
            {
                CSTimelineRange* pRange = m_pSTimeline->GetRange(i);
                // Null native ranges are skipped, so the list can be shorter than GetRangeNumber.
                if (pRange != null)
                {
                    ranges.Add(new CLISTimelineRange(this, pRange));
                }
            }
            return ranges;
        }

        //按拖动的刻数调整关键帧：keyFrameIndexes为要调整的关键帧序号，keyFrames为关键帧时刻，timelineRanges为要调整的范围
        public unsafe void Adjust(KeyFrameType keyFrameType, int iTick, AdjustObjType adjustType, ArrayList keyFrameIndexes,
            ArrayList keyFrames, ArrayList timelineRanges)
        {
            if (m_pSTimeline == null) return;
            int[] indexes = ToInts(keyFrameIndexes);
            int[] ticks = ToInts(keyFrames);
            int iRangeCount = timelineRanges != null ? timelineRanges.Count : 0;
            // The buffer is on the stack and is freed when this method returns.
            CSTimelineRange** ppRanges = stackalloc CSTimelineRange*[iRangeCount + 1];
            for (int i = 0; i < iRangeCount; i++)
            {
                CLISTimelineRange cliRange = timelineRanges[i] as CLISTimelineRange;
                // Entries that are not CLISTimelineRange are passed to native code as null
                // pointers, so the count stays equal to the list length.
                ppRanges[i] = cliRange != null ? cliRange.GetSTimelineRange() : null;
            }
            // The pins keep the arrays in place for the native call, and an empty array pins to a
            // null pointer.
            fixed (int* pIndexes = indexes, pTicks = ticks)
            {
                m_pSTimeline->Adjust((int)keyFrameType, iTick, (int)adjustType, pIndexes, indexes.Length, pTicks, ticks.Length,
                    ppRanges, iRangeCount);
            }
        }

        /// <summary>
        /// A null list gives an empty array, and an item that Convert.ToInt32 cannot convert
        /// throws.
        /// </summary>
        private static int[] ToInts(ArrayList values)
        {
            if (values == null) return new int[0];
            int[] result = new int[values.Count];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = Convert.ToInt32(values[i]);
            }
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsSame(CLISTimeline cliTimeline)
        {
            bool bSame = false;
            // Identity is the native pointer, so two wrappers of one timeline are the same, and so
            // are two wrappers that both hold null.
            if (cliTimeline != null && cliTimeline.m_pSTimeline == this.m_pSTimeline)
            {
                bSame = true;
            }
            return bSame;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.Cleanup();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Finalization is skipped because all cleanup has already run here.
            GC.SuppressFinalize(this);
        }
    }
}
