/*
 * Runs an update at once through the shared performer, with no inactivity wait, passing the
 * optional action through unchanged.
 */
using System;
using System.Threading.Tasks;

namespace UpdateConsumer.UpdateStrategy
{
    public class ManualUpdate
    {
        private readonly UpdatePerformer _updatePerformer;

        public ManualUpdate(UpdatePerformer updatePerformer)
        {
            _updatePerformer = updatePerformer;
        }

        public async Task StartUpdateProcess(Action action = null)
        {
            await _updatePerformer.Update(action);
        }
    }
}
