/*
 * Declares four COM-visible factory interfaces, one per API generation, each with a single method
 * returning IGalraRix, V2, V3 or V4; since each version extends the one before, a later factory's
 * result also serves callers of earlier versions.
 */
using System;
using System.Runtime.InteropServices;

namespace galraRix.Api
{
    [ComVisible(true)]
    [Guid("19C12725-06CC-4DD7-8626-DBC8B6B6A49D")]
    public interface IGalraRixFactory
    {
        IGalraRix Create();
    }

    [ComVisible(true)]
    [Guid("CD6C30D8-A69F-4D38-B9A4-94F080B30614")]
    public interface IGalraRixFactoryV2
    {
        IGalraRixV2 CreateV2();
    }

    [ComVisible(true)]
    [Guid("CD6C30D8-A69F-4D38-B9A4-94F080B30615")]
    public interface IGalraRixFactoryV3
    {
        IGalraRixV3 CreateV3();
    }

    [ComVisible(true)]
    [Guid("7E8C6720-FAD0-4046-AE0F-A6A35D9F40BC")]
    public interface IGalraRixFactoryV4
    {
        IGalraRixV4 CreateV4();
    }
}
