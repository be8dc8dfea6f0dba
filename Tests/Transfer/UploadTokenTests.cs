/*
 * Checks that InvalidateTokens ends tokens issued before the call, leaves a token disposed before
 * it valid, and leaves tokens issued after it valid.
 */
using FileBackup.TransferTaskManagement;
using Xunit;

namespace Tests.Transfer
{
    public class UploadTokenTests
    {
        [Fact]
        public void InvalidateTokens_EndsOnlyTheTokensIssuedBeforeIt()
        {
            var repository = new SimpleTokenRepository();
            var issued = repository.GetUploadToken();
            var disposed = repository.GetUploadToken();
            disposed.Dispose();

            repository.InvalidateTokens();
            var later = repository.GetUploadToken();

            Assert.False(issued.IsValid);
            Assert.True(disposed.IsValid);
            Assert.True(later.IsValid);
        }
    }
}
