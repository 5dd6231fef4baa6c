/*
 * Helper structs matching native std container layouts: two empty stubs whose Copy does nothing,
 * and a 16-byte vector storage that Module1.CopyVector assigns and Tidy resets.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
	[NativeCppClass]
	internal struct AllocatorStub
	{
		public unsafe static void Copy(AllocatorStub* target, AllocatorStub* source)
		{
		}
	}
	[NativeCppClass]
	internal struct ComparerStub
	{
		public unsafe static void Copy(ComparerStub* target, ComparerStub* source)
		{
		}
	}
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	[NativeCppClass]
	internal struct VectorStorage
	{
		public unsafe static void Assign(VectorStorage* target, VectorStorage* source)
		{
			Module1.CopyVector(target, source);
		}

		public unsafe static void Tidy(VectorStorage* vector)
		{
			// Releases only when the first word is non-zero, then zeroes three words, so a
			// repeated Tidy does nothing.
			if (*(int*)((void*)vector) != 0)
			{
				Module1.Container_OrphanAll((_Container_base0*)vector);
				Module1.delete(*(int*)((void*)vector));
			}
			*(int*)((void*)vector) = 0;
			*(int*)((IntPtr)vector + 4) = 0;
			*(int*)((IntPtr)vector + 8) = 0;
		}
	}
}
