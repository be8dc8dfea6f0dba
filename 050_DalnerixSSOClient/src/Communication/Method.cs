/*
 * HTTP verbs the client's own request layer distinguishes: Post and Get.
 */
namespace Dalnerix.SSO.Client.Communication
{
    internal enum Method
    {
        Post,
        Get
    }
}
