// Stand-in for the framework's Volo.Abp authorization: no sign-in service is rebuilt. The host grants
// its user policies in PermissionGrantOptions; a policy that is not granted there is refused.
namespace Volo.Abp.Authorization;

public class PermissionGrantOptions
{
    public HashSet<string> GrantedPolicies { get; } = new();
}

public class AuthorizationException : Exception
{
    public AuthorizationException(string policyName)
        : base($"The current user is not granted the policy '{policyName}'.")
    {
    }
}
