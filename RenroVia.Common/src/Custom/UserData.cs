namespace RenroVia.Common.Custom
{
    /// <summary>The logged-in user, as the page's GetLoggedInUser() returns it in JSON.</summary>
    public class UserData
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
