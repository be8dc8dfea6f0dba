/*
 * Thrown by ProfileFinderMidleware when no credentials match the Authorization header; answered as
 * 401.
 */
using System;


namespace ApiErp.Exceptions
{

    public class TokenNotFoundException : Exception
    {

    }
}
