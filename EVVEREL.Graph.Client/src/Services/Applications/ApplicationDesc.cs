namespace EVVEREL.Graph.Client.Services.Applications
{
    /// <summary>
    /// A registered application: its directory object id and its application (client) id.
    /// </summary>
    public class ApplicationDesc
    {
        public ApplicationDesc(string strObjectId, string strApplicationId)
        {
            ObjectId = strObjectId;
            ApplicationId = strApplicationId;
        }

        public string ObjectId { get; private set; }

        public string ApplicationId { get; private set; }
    }

    /// <summary>
    /// What to register: the application's display name.
    /// </summary>
    public class ApplicationCreateRequest
    {
        public ApplicationCreateRequest(string strApplicationName)
        {
            ApplicationName = strApplicationName;
        }

        public string ApplicationName { get; private set; }
    }
}
