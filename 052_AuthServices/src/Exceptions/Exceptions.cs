/*
 * Two parameterless exception types that signal a failed alt verification and a sign-in that is
 * still pending.
 */
namespace AuthServices.Exceptions
{
  using System;

  public class AltVerificationFailedException : Exception
  {
    public AltVerificationFailedException()
    {
    }
  }

  public class AuthorizationPendingException : Exception
  {
    public AuthorizationPendingException()
    {
    }
  }
}
