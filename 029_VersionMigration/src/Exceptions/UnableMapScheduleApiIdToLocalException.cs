/*
 * Empty exception subclass; its type alone identifies the failure.
 */
using System;

namespace VersionMigration.Exceptions;

public class UnableMapScheduleApiIdToLocalException : Exception
{
}
