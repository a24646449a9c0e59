/*
 * Item share location; NotKnown is 0 and is also the default value.
 */
namespace ServiceContracts
{
    internal enum D2MCDShareLocation
    {
        NotKnown = 0,
        InProject = 1,
        InSharedFolder = 2
    }
}
