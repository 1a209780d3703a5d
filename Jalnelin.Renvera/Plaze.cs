using System;
using System.Collections;

namespace Jalnelin.Renvera
{
	/// <summary>
	/// The Plaze the user is at, as the server last described it, and the messages waiting
	/// </summary>
	public class Plaze
	{
		/// <summary>
		/// A coordinate the server doesn't know
		/// </summary>
		public const double UNKNOWN_COORDINATE = 999;

		private string _name;
		private string _city;
		private string _country;
		private string _countryCode;
		private string _zip;
		private string _street;
		private string _state;
		private string _timezone;
		private string _url;
		private string _plazeURL;
		private string _hash;
		private int _plazeKindIndex;
		private string _plazeKindOther;
		private int _networkIndex;
		private PlazeInternetAccess _internetAccess;
		private double _latitude;
		private double _longitude;
		private string _imageURL;
		private string _mapURL;
		private bool _locationChanged;
		private int _messages;
		private int _newMessages;

		public Plaze()
		{
			Clear();
		}

		/// <summary>
		/// Back to no Plaze and no messages
		/// </summary>
		public void Clear()
		{
			_name = "";
			_city = "";
			_country = "";
			_countryCode = "";
			_zip = "";
			_street = "";
			_state = "";
			_timezone = "";
			_url = "";
			_plazeURL = "";
			_hash = "";
			_plazeKindIndex = 0;
			_plazeKindOther = "";
			_networkIndex = 0;
			_internetAccess = PlazeInternetAccess.Private;
			_latitude = UNKNOWN_COORDINATE;
			_longitude = UNKNOWN_COORDINATE;
			_imageURL = "";
			_mapURL = "";
			_locationChanged = false;
			_messages = 0;
			_newMessages = 0;
		}

		#region server answers
		public void Update(PlazeInfoResponse plaze)
		{
			_locationChanged = plaze.plazehash != _hash;

			_name = plaze.name;
			_city = plaze.city;
			Country = plaze.country;
			_zip = plaze.zip;
			_street = plaze.street;
			_state = plaze.state;
			_timezone = plaze.timezone;
			_url = plaze.url;
			_plazeURL = plaze.plazeurl;
			_hash = plaze.plazehash;
			_plazeKindIndex = plaze.plazeclass;
			_plazeKindOther = plaze.otherclass;
			_networkIndex = plaze.techclass;
			_internetAccess = (PlazeInternetAccess)plaze.ispublic;
			_latitude = plaze.lat;
			_longitude = plaze.lon;
			_imageURL = plaze.image;
			_mapURL = plaze.mapimage;
		}

		public void Update(UpdateResponse update)
		{
			if (update.messages > _messages)
			{
				_newMessages += update.messages - _messages;
			}
			_messages = update.messages;
		}

		public void ClearNewMessages()
		{
			_newMessages = 0;
		}
		#endregion

		#region properties
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public string City
		{
			get { return _city; }
			set { _city = value; }
		}

		/// <summary>
		/// The country's name; setting it also sets CountryCode
		/// </summary>
		public string Country
		{
			get { return _country; }
			set
			{
				_country = value;
				_countryCode = Constants.CountryMapping.GetKey(value);
			}
		}

		public string CountryCode
		{
			get { return _countryCode; }
		}

		public string ZIP
		{
			get { return _zip; }
			set { _zip = value; }
		}

		public string Street
		{
			get { return _street; }
			set { _street = value; }
		}

		public string State
		{
			get { return _state; }
			set { _state = value; }
		}

		public string Timezone
		{
			get { return _timezone; }
			set { _timezone = value; }
		}

		public string URL
		{
			get { return _url; }
			set { _url = value; }
		}

		public string PlazeURL
		{
			get { return _plazeURL; }
		}

		public string Hash
		{
			get { return _hash; }
		}

		/// <summary>
		/// The name of the kind; setting it also sets PlazeKindIndex
		/// </summary>
		public string PlazeKind
		{
			get { return Constants.KindOfPlazeMapping.GetName(_plazeKindIndex); }
			set { _plazeKindIndex = Constants.KindOfPlazeMapping.GetID(value); }
		}

		public int PlazeKindIndex
		{
			get { return _plazeKindIndex; }
		}

		public string PlazeKindOther
		{
			get { return _plazeKindOther; }
		}

		public int NetworkIndex
		{
			get { return _networkIndex; }
			set { _networkIndex = value; }
		}

		public PlazeInternetAccess InternetAccess
		{
			get { return _internetAccess; }
			set { _internetAccess = value; }
		}

		public double Latitude
		{
			get { return _latitude; }
			set { _latitude = value; }
		}

		public double Longitude
		{
			get { return _longitude; }
			set { _longitude = value; }
		}

		public string ImageURL
		{
			get { return _imageURL; }
		}

		public string MapURL
		{
			get { return _mapURL; }
		}

		/// <summary>
		/// True when the last answer described another Plaze than the one before
		/// </summary>
		public bool LocationChanged
		{
			get { return _locationChanged; }
		}

		/// <summary>
		/// The unread messages
		/// </summary>
		public int Messages
		{
			get { return _messages; }
		}

		/// <summary>
		/// The messages that arrived since the last ClearNewMessages
		/// </summary>
		public int NewMessages
		{
			get { return _newMessages; }
		}
		#endregion

		#region state
		/// <summary>
		/// A Plaze is there: the server names it, and not "plazeless"
		/// </summary>
		public bool IsValid()
		{
			return Validator.ValidatePlazeName(_name).Success;
		}

		/// <summary>
		/// The server knows no Plaze for this location yet
		/// </summary>
		public bool IsNew()
		{
			return _name.Length == 0 && _hash.Length == 0;
		}

		public bool IsHotspot()
		{
			return _internetAccess == PlazeInternetAccess.Public || _internetAccess == PlazeInternetAccess.Free;
		}

		public bool IsFreeInternet()
		{
			return _internetAccess == PlazeInternetAccess.Free;
		}

		public string InternetAccessToString()
		{
			switch (_internetAccess)
			{
				case PlazeInternetAccess.Public:
					return "Hotspot";
				case PlazeInternetAccess.Free:
					return "Free internet";
				default:
					return "Private";
			}
		}

		/// <summary>
		/// The URL as a link that opens in the browser, "" when there is none
		/// </summary>
		public string UrlAsLink()
		{
			string url = _url.Trim();
			if (url.Length == 0)
				return "";
			if (url.IndexOf("://") < 0)
				url = "http://" + url;
			return url;
		}

		/// <summary>
		/// City, country and state, divided by commas
		/// </summary>
		public string LocationShortDescription()
		{
			ArrayList parts = new ArrayList();
			foreach (string part in new string[] { _city, _country, _state })
			{
				if (part.Length > 0)
					parts.Add(part);
			}
			return String.Join(", ", (string[])parts.ToArray(typeof(string)));
		}
		#endregion
	}
}
