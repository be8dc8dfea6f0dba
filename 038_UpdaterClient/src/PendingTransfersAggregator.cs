/*
 * Reports whether any authorized user still has pending transfers; the agent inactivity source
 * uses it as its activity check.
 */
using System.Linq;
using AuthServices.Services.Interfaces;
using AuthServices.UserFacadeInterfaces;

namespace UpdaterClient
{
    public class PendingTransfersAggregator
    {
        private readonly IAuthorizedUsersService _authorizedUsersService;

        public PendingTransfersAggregator(IAuthorizedUsersService authorizedUsersService)
        {
            _authorizedUsersService = authorizedUsersService;
        }

        public bool AnyPendingTransfersForAllUsers()
        {
            var usersFacades = _authorizedUsersService.GetAuthorizedUsers();
            if (!usersFacades.Any())
                return false;

            // ToList runs every user's checker rather than stopping at the first pending one. With
            // users A false and B true, the result is true.
            var pendingTransfersCheckResults = usersFacades
                .Select(userFacade => userFacade.TransferGroupsChecker.AnyPendingTransfers()).ToList();

            return pendingTransfersCheckResults.Any(x => x);
        }
    }
}
