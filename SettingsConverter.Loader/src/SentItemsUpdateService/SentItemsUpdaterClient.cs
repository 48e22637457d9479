using System.Runtime.Serialization;
using System.ServiceModel;

namespace SettingsConverter.Loader.SentItemsUpdateService
{
	/// <summary>
	/// The Sent Items Updater's settings as its service takes them.
	/// </summary>
	[DataContract(Namespace = "http://www.calnelia.com")]
	public class SentItemsUpdaterSettings
	{
		[DataMember]
		public bool ServiceActive { get; set; }

		[DataMember]
		public bool ReplaceOutlookCopy { get; set; }

		[DataMember]
		public bool CreateAllCopies { get; set; }
	}

	/// <summary>
	/// The Sent Items Updater service: its version (Echo) and its settings.
	/// </summary>
	[ServiceContract(Namespace = "http://www.calnelia.com")]
	public interface ISentItemsUpdater
	{
		[OperationContract]
		string Echo(string strData);

		[OperationContract]
		SentItemsUpdaterSettings DownloadSettings();

		[OperationContract]
		void UploadSettings(SentItemsUpdaterSettings settings);
	}

	/// <summary>
	/// The client of the Sent Items Updater service over HTTP; the endpoint's name names its
	/// binding.
	/// </summary>
	public class SentItemsUpdaterClient : ClientBase<ISentItemsUpdater>, ISentItemsUpdater
	{
		public SentItemsUpdaterClient(string endpointConfigurationName, string remoteAddress)
			: base(new BasicHttpBinding { Name = endpointConfigurationName }, new EndpointAddress(remoteAddress))
		{
		}

		public string Echo(string strData)
		{
			return Channel.Echo(strData);
		}

		public SentItemsUpdaterSettings DownloadSettings()
		{
			return Channel.DownloadSettings();
		}

		public void UploadSettings(SentItemsUpdaterSettings settings)
		{
			Channel.UploadSettings(settings);
		}
	}
}
