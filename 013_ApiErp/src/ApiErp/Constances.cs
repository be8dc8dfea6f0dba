/*
 * Holds the OWIN context key used to fetch each request's user facade.
 */
namespace ApiErp
{
    public static class Constances
    {
        public const string ServiceFacade = "serviceFacade";
    }
}
