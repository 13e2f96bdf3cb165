/*
 * Calls Module1's native helpers directly, with no UI thread. These cover error translation into
 * .NET exceptions, MemMoveSafe's argument checks, CopyObjectIds on overlapping and separate
 * buffers, and FreeBuffer's choice of whether to free.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

public unsafe class HelperTests
{
	[DllImport("libc")]
	private static extern int* __errno_location();

	[DllImport("libc", SetLastError = true)]
	private static extern int getpid();

	[Fact]
	public void ErrorsBecomeExceptions()
	{
		*__errno_location() = 5;
		// errno is set to 5 first, and this call is declared with SetLastError, so the runtime
		// captures 5 as the last error; ThrowLastError turns it into 0x80070005, the 0x80070000 |
		// code form.
		getpid();
		Assert.Equal(unchecked((int)0x80070005), Assert.Throws<COMException>(() => Module1.ThrowLastError()).ErrorCode);
		// 0x8007000E is E_OUTOFMEMORY, which is mapped to OutOfMemoryException.
		Assert.Throws<OutOfMemoryException>(() => Module1.ThrowFromHResult(unchecked((int)0x8007000E)));
	}

	[Fact]
	public void MemMoveSafeChecksItsArguments()
	{
		byte* buffer = stackalloc byte[4];
		// A zero-length copy succeeds even with null pointers; a null destination or source with a
		// nonzero count returns 22 (EINVAL) and sets errno to it, and 4 bytes into a 2-byte
		// destination returns 34 (ERANGE).
		Assert.Equal(0, Module1.MemMoveSafe(null, 0UL, null, 0UL));
		Assert.Equal(22, Module1.MemMoveSafe(null, 4UL, buffer, 4UL));
		Assert.Equal(22, *Module1._errno());
		Assert.Equal(22, Module1.MemMoveSafe(buffer, 4UL, null, 4UL));
		Assert.Equal(34, Module1.MemMoveSafe(buffer, 2UL, buffer + 2, 4UL));
		Assert.Equal(34, *Module1._errno());
	}

	[Fact]
	public void CopyObjectIdsCopiesWithinAndBetweenBuffers()
	{
		AcDbObjectId* ids = stackalloc AcDbObjectId[4];
		AcDbObjectId* other = stackalloc AcDbObjectId[4];
		for (int i = 0; i < 4; i++)
		{
			ids[i].m_id = i + 1;
		}
		// Copying three ids one place forward within one buffer gives 1,1,2,3 only with an
		// overlap-aware copy; the false flag below copies between separate buffers.
		Module1.CopyObjectIds(ids + 1, 3, ids, 3, true);
		Assert.Equal(new long[] { 1, 1, 2, 3 }, new[] { ids[0].m_id, ids[1].m_id, ids[2].m_id, ids[3].m_id });
		Module1.CopyObjectIds(other, 4, ids, 4, false);
		Assert.Equal(new long[] { 1, 1, 2, 3 }, new[] { other[0].m_id, other[1].m_id, other[2].m_id, other[3].m_id });
	}

	[Fact]
	public void FreeBufferFreesOnlyAHeapBuffer()
	{
		char* fixedBuffer = stackalloc char[8];
		// Freeing the stack buffer would abort the process.
		Module1.FreeBuffer(fixedBuffer, fixedBuffer, 8);
		// The 16 bytes from @new hold the 8 chars and differ from the stack buffer, so this buffer
		// is freed.
		Module1.FreeBuffer((char*)Module1.@new(16UL), fixedBuffer, 8);
	}
}
