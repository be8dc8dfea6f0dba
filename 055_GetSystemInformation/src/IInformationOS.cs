/*
 * Exposes GetInformations, which InformationsOS implements.
 */
namespace GetSystemInformation
{
  public interface IInformationOS
  {
    SystemInformation GetInformations();
    }
}
