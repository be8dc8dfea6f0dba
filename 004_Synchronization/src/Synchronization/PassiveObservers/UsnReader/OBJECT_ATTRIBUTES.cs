/*
 * Mirror of the native OBJECT_ATTRIBUTES record that names an object for NT open calls; Length
 * holds the struct size.
 */
using System;

namespace Synchronization.PassiveObservers.UsnReader;

internal struct OBJECT_ATTRIBUTES
{
    public int Length;
    public IntPtr RootDirectory;
    public IntPtr ObjectName;
    public uint Attributes;
    public IntPtr SecurityDescriptor;
    public IntPtr SecurityQualityOfService;
}
