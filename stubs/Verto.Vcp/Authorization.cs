// Stand-in for the framework's Verto.Vcp authorization: no sign-in service is rebuilt. The host grants
// its user policies in PermissionGrantOptions; a policy that is not granted there is refused.
namespace Verto.Vcp.Authorization;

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
