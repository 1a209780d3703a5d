/*
 * Keeps settings shared by the whole process in one static class. Several mapping objects are
 * created during type initialization, and each read-only property returns its one instance. The
 * synchronized TimeZones getter builds a list of time zone names on its first read and returns
 * that same collection on every later read. Compile-time constants hold service addresses, a
 * developer key and two network kind codes. No call order is required: no property has a setter,
 * and TimeZones fills itself when it is first read.
 */
using System.Web;
using System.Web.SessionState;
using NUnit.Framework; 

using Jalnelin.Widgets;
using Jalnelin.Network;
using Jalnelin.Utilities;

namespace Jalnelin.Renvera
{
	/// <summary>
	/// Static holder for settings shared across the whole client. Every member is static, so
	/// nothing here is per-user or per-instance.
	/// </summary>
	public class Constants
	{
		/// <summary>
		/// These mapping objects are created once, when the type is first used. If one of their
		/// constructors throws, the runtime raises TypeInitializationException, and every later use
		/// of Constants fails too, not only the property that owns that field.
		/// </summary>
		private static Countries					_countryMapping					= new Countries();
		/// <summary>
		/// Backs KindOfPlazeMapping. Nothing in this class assigns the field again after its
		/// initializer, so that property hands out this one object for the life of the process.
		/// </summary>
		private static KindOfJalnelin					_kindOfPlazeMapping				= new KindOfJalnelin();
		/// <summary>
		/// This is a separate object of a separate type from the one above. State held by one is
		/// not reachable through the other, so updating one mapping leaves its Find counterpart
		/// unchanged.
		/// </summary>
		private static KindOfJalnelinFind				_kindOfPlazeMappingFind			= new KindOfJalnelinFind();
		/// <summary>
		/// Backs KindOfNetworkMapping. Nothing in this class connects this object to the
		/// NETWORK_KIND constants further down, so changing one of them does not change the other.
		/// </summary>
		private static KindOfNetworks				_kindOfNetworkMapping			= new KindOfNetworks();
        /// <summary>
        /// Stays null until TimeZones is first read.
        /// </summary>
        private static System.Collections.Specialized.StringCollection 	_timeZones                  = null;
        /// <summary>
        /// Static field initializers run in the order they are written. These three are therefore
        /// created after the four mapping fields and after _timeZones is set to null. The class has
        /// no static constructor, so the runtime may run all the initializers at any point before
        /// the first static field access, not necessarily at that access.
        /// </summary>
        private static RadarScopesJalnelin _radarScopeJalnelin = new RadarScopesJalnelin();
        /// <summary>
        /// Backs RadarScopePeoples. It is a distinct instance from _radarScopeJalnelin, so the two
        /// radar-scope objects never share state through this class.
        /// </summary>
        private static RadarScopesPeople _radarScopePeople = new RadarScopesPeople();
        /// <summary>
        /// Backs KindOfPeoplesMapping. It is the last initializer to run, so it is created only if
        /// every initializer before it has completed without throwing.
        /// </summary>
        private static KindOfPeople  _kindOfPeopleMapping = new KindOfPeople();

		/// <summary>
		/// This and the other mapping properties return the single instance created with the type,
		/// never a copy. A change made through one caller is seen by all.
		/// </summary>
		public static RadarScopesJalnelin RadarScopeJalnelin
		{
			// No lock is taken here. The field is set during type initialization, which the
			// runtime finishes before any thread can read the field. Every thread therefore gets
			// the same reference without extra synchronization.
			get
			{
				return _radarScopeJalnelin;
			}
		}
        
        
        /// <summary>
        /// Unlike TimeZones, this getter has no lock and no lazy step. Reading it only loads a
        /// field that was filled during type initialization.
        /// </summary>
        public static RadarScopesPeople RadarScopePeoples
		{
			get
			{
				return _radarScopePeople;
			}
		}
        
        /// <summary>
        /// Follows the pattern of the properties above: a getter with no setter. Callers cannot
        /// swap the KindOfPeople object for another, but whatever the object itself lets callers
        /// change stays changeable for everyone.
        /// </summary>
        public static KindOfPeople KindOfPeoplesMapping
        {
             get
            {
                    return _kindOfPeopleMapping;
            }
        }
        

		/// <summary>
		/// Returns the object built for _kindOfPlazeMapping. The Find variant below has its own
		/// type and its own instance.
		/// </summary>
		public static KindOfJalnelin KindOfPlazeMapping
		{
			get
			{
				return _kindOfPlazeMapping;
			}
		}
		
		public static KindOfJalnelinFind KindOfPlazeMappingFind
		{
			get
			{
				return _kindOfPlazeMappingFind;
			}
		}
		
		
		/// <summary>
		/// Same shape as the other mapping properties: a field read with no lock and no lazy step.
		/// </summary>
		public static KindOfNetworks KindOfNetworkMapping
		{
			get
			{
				return _kindOfNetworkMapping;
			}
		}
		
		/// <summary>
		/// Returns the shared list of time zone names. It is built on the first read, and the same
		/// instance is returned from then on. StringCollection is mutable, so an Add or Remove by
		/// any caller changes the list for every later caller until the process ends.
		/// StringCollection also accepts duplicates without complaint.
		/// </summary>
		public static System.Collections.Specialized.StringCollection TimeZones
		{
			// one reader at a time, so none sees the list while it is being filled
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			get
			{
				// The field is null only before the first read and is never reset here, so the
				// names below are added on the first read only.
				if(_timeZones == null)
				{
					// The empty collection goes into the field before any names are added. Another
					// thread calling this getter waits on the lock, so it never sees the list half
					// filled. If an Add threw partway, however, the field would keep the partial
					// list, and the null check above would not refill it on later reads.
					_timeZones = new System.Collections.Specialized.StringCollection();
					
					// Entries keep the order they are added in. That order is mostly alphabetical
					// but not strictly so: 'Central Standard Time (Northern Territory)' comes
					// before 'Central Standard Time', and 'Iran Time' comes before 'Iran'.
					// Anything that needs a sorted order, such as a binary search, cannot rely on
					// this one. The list mixes region/city identifiers, short abbreviations, long
					// display names and fixed offsets, and several entries name the same zone
					// (US/Eastern and America/New_York, for instance). Matching one name therefore
					// does not rule out an equivalent one. StringCollection compares with
					// case-sensitive string equality, so a name that differs only in case is not
					// found.
					_timeZones.Add("ACT");
					// Where the list is in order, it is ordinal order by character code. Capitals
					// (codes 65 to 90) come before lowercase letters (97 to 122), so all-capital
					// entries such as these precede 'Acre Time'.
					_timeZones.Add("AET");
					_timeZones.Add("AGT");
					_timeZones.Add("ART");
					_timeZones.Add("AST");
					// The first mixed-case entry. Under ordinal order 'Ac' sorts after every
					// all-capital 'A' entry above, because 'c' has a higher code than any capital
					// letter.
					_timeZones.Add("Acre Time");
					_timeZones.Add("Afghanistan Time");
					// Region names on their own, such as Africa or America, are not entries here,
					// but some country names are, such as Cuba, Egypt, Iran and Japan. A rule that
					// treats every name without a slash as an abbreviation or a display name would
					// misfile those.
					_timeZones.Add("Africa/Abidjan");
					_timeZones.Add("Africa/Accra");
					_timeZones.Add("Africa/Addis_Ababa");
					_timeZones.Add("Africa/Algiers");
					_timeZones.Add("Africa/Asmera");
					_timeZones.Add("Africa/Bamako");
					_timeZones.Add("Africa/Bangui");
					_timeZones.Add("Africa/Banjul");
					_timeZones.Add("Africa/Bissau");
					_timeZones.Add("Africa/Blantyre");
					_timeZones.Add("Africa/Brazzaville");
					_timeZones.Add("Africa/Bujumbura");
					_timeZones.Add("Africa/Cairo");
					_timeZones.Add("Africa/Casablanca");
					_timeZones.Add("Africa/Ceuta");
					_timeZones.Add("Africa/Conakry");
					_timeZones.Add("Africa/Dakar");
					_timeZones.Add("Africa/Dar_es_Salaam");
					_timeZones.Add("Africa/Djibouti");
					_timeZones.Add("Africa/Douala");
					_timeZones.Add("Africa/El_Aaiun");
					_timeZones.Add("Africa/Freetown");
					_timeZones.Add("Africa/Gaborone");
					_timeZones.Add("Africa/Harare");
					_timeZones.Add("Africa/Johannesburg");
					_timeZones.Add("Africa/Kampala");
					_timeZones.Add("Africa/Khartoum");
					_timeZones.Add("Africa/Kigali");
					_timeZones.Add("Africa/Kinshasa");
					_timeZones.Add("Africa/Lagos");
					_timeZones.Add("Africa/Libreville");
					_timeZones.Add("Africa/Lome");
					_timeZones.Add("Africa/Luanda");
					_timeZones.Add("Africa/Lubumbashi");
					_timeZones.Add("Africa/Lusaka");
					_timeZones.Add("Africa/Malabo");
					_timeZones.Add("Africa/Maputo");
					_timeZones.Add("Africa/Maseru");
					_timeZones.Add("Africa/Mbabane");
					_timeZones.Add("Africa/Mogadishu");
					_timeZones.Add("Africa/Monrovia");
					_timeZones.Add("Africa/Nairobi");
					_timeZones.Add("Africa/Ndjamena");
					_timeZones.Add("Africa/Niamey");
					_timeZones.Add("Africa/Nouakchott");
					_timeZones.Add("Africa/Ouagadougou");
					_timeZones.Add("Africa/Porto-Novo");
					_timeZones.Add("Africa/Sao_Tome");
					_timeZones.Add("Africa/Timbuktu");
					_timeZones.Add("Africa/Tripoli");
					_timeZones.Add("Africa/Tunis");
					_timeZones.Add("Africa/Windhoek");
					_timeZones.Add("Alaska Standard Time");
					_timeZones.Add("Alma-Ata Time");
					_timeZones.Add("Amazon Standard Time");
					_timeZones.Add("America/Adak");
					_timeZones.Add("America/Anchorage");
					_timeZones.Add("America/Anguilla");
					_timeZones.Add("America/Antigua");
					_timeZones.Add("America/Araguaina");
					_timeZones.Add("America/Aruba");
					_timeZones.Add("America/Asuncion");
					_timeZones.Add("America/Atka");
					_timeZones.Add("America/Barbados");
					_timeZones.Add("America/Belem");
					_timeZones.Add("America/Belize");
					_timeZones.Add("America/Boa_Vista");
					_timeZones.Add("America/Bogota");
					_timeZones.Add("America/Boise");
					_timeZones.Add("America/Buenos_Aires");
					_timeZones.Add("America/Cambridge_Bay");
					_timeZones.Add("America/Cancun");
					_timeZones.Add("America/Caracas");
					_timeZones.Add("America/Catamarca");
					_timeZones.Add("America/Cayenne");
					_timeZones.Add("America/Cayman");
					_timeZones.Add("America/Chicago");
					_timeZones.Add("America/Chihuahua");
					_timeZones.Add("America/Cordoba");
					_timeZones.Add("America/Costa_Rica");
					_timeZones.Add("America/Cuiaba");
					_timeZones.Add("America/Curacao");
					_timeZones.Add("America/Danmarkshavn");
					_timeZones.Add("America/Dawson");
					_timeZones.Add("America/Dawson_Creek");
					_timeZones.Add("America/Denver");
					_timeZones.Add("America/Detroit");
					_timeZones.Add("America/Dominica");
					_timeZones.Add("America/Edmonton");
					_timeZones.Add("America/Eirunepe");
					_timeZones.Add("America/El_Salvador");
					_timeZones.Add("America/Ensenada");
					_timeZones.Add("America/Fort_Wayne");
					_timeZones.Add("America/Fortaleza");
					_timeZones.Add("America/Glace_Bay");
					_timeZones.Add("America/Godthab");
					_timeZones.Add("America/Goose_Bay");
					_timeZones.Add("America/Grand_Turk");
					_timeZones.Add("America/Grenada");
					_timeZones.Add("America/Guadeloupe");
					_timeZones.Add("America/Guatemala");
					_timeZones.Add("America/Guayaquil");
					_timeZones.Add("America/Guyana");
					_timeZones.Add("America/Halifax");
					_timeZones.Add("America/Havana");
					_timeZones.Add("America/Hermosillo");
					// Some names have three levels. Splitting this one at the first slash leaves
					// 'Indiana/Indianapolis', not a city name. America/Indianapolis, a separate
					// two-level entry a few lines down, splits into 'America' and 'Indianapolis'.
					_timeZones.Add("America/Indiana/Indianapolis");
					_timeZones.Add("America/Indiana/Knox");
					_timeZones.Add("America/Indiana/Marengo");
					_timeZones.Add("America/Indiana/Vevay");
					_timeZones.Add("America/Indianapolis");
					_timeZones.Add("America/Inuvik");
					_timeZones.Add("America/Iqaluit");
					_timeZones.Add("America/Jamaica");
					_timeZones.Add("America/Jujuy");
					_timeZones.Add("America/Juneau");
					_timeZones.Add("America/Kentucky/Louisville");
					_timeZones.Add("America/Kentucky/Monticello");
					_timeZones.Add("America/Knox_IN");
					_timeZones.Add("America/La_Paz");
					_timeZones.Add("America/Lima");
					_timeZones.Add("America/Los_Angeles");
					_timeZones.Add("America/Louisville");
					_timeZones.Add("America/Maceio");
					_timeZones.Add("America/Managua");
					_timeZones.Add("America/Manaus");
					_timeZones.Add("America/Martinique");
					_timeZones.Add("America/Mazatlan");
					_timeZones.Add("America/Mendoza");
					_timeZones.Add("America/Menominee");
					_timeZones.Add("America/Merida");
					_timeZones.Add("America/Mexico_City");
					_timeZones.Add("America/Miquelon");
					_timeZones.Add("America/Monterrey");
					_timeZones.Add("America/Montevideo");
					_timeZones.Add("America/Montreal");
					_timeZones.Add("America/Montserrat");
					_timeZones.Add("America/Nassau");
					_timeZones.Add("America/New_York");
					_timeZones.Add("America/Nipigon");
					_timeZones.Add("America/Nome");
					_timeZones.Add("America/Noronha");
					_timeZones.Add("America/North_Dakota/Center");
					_timeZones.Add("America/Panama");
					_timeZones.Add("America/Pangnirtung");
					_timeZones.Add("America/Paramaribo");
					_timeZones.Add("America/Phoenix");
					_timeZones.Add("America/Port-au-Prince");
					_timeZones.Add("America/Port_of_Spain");
					_timeZones.Add("America/Porto_Acre");
					_timeZones.Add("America/Porto_Velho");
					_timeZones.Add("America/Puerto_Rico");
					_timeZones.Add("America/Rainy_River");
					_timeZones.Add("America/Rankin_Inlet");
					_timeZones.Add("America/Recife");
					_timeZones.Add("America/Regina");
					_timeZones.Add("America/Rio_Branco");
					_timeZones.Add("America/Rosario");
					_timeZones.Add("America/Santiago");
					_timeZones.Add("America/Santo_Domingo");
					_timeZones.Add("America/Sao_Paulo");
					_timeZones.Add("America/Scoresbysund");
					_timeZones.Add("America/Shiprock");
					_timeZones.Add("America/St_Johns");
					_timeZones.Add("America/St_Kitts");
					_timeZones.Add("America/St_Lucia");
					_timeZones.Add("America/St_Thomas");
					_timeZones.Add("America/St_Vincent");
					_timeZones.Add("America/Swift_Current");
					_timeZones.Add("America/Tegucigalpa");
					_timeZones.Add("America/Thule");
					_timeZones.Add("America/Thunder_Bay");
					_timeZones.Add("America/Tijuana");
					_timeZones.Add("America/Tortola");
					_timeZones.Add("America/Vancouver");
					_timeZones.Add("America/Virgin");
					_timeZones.Add("America/Whitehorse");
					_timeZones.Add("America/Winnipeg");
					_timeZones.Add("America/Yakutat");
					_timeZones.Add("America/Yellowknife");
					_timeZones.Add("Anadyr Time");
					_timeZones.Add("Antarctica/Casey");
					_timeZones.Add("Antarctica/Davis");
					_timeZones.Add("Antarctica/DumontDUrville");
					_timeZones.Add("Antarctica/Mawson");
					_timeZones.Add("Antarctica/McMurdo");
					_timeZones.Add("Antarctica/Palmer");
					_timeZones.Add("Antarctica/South_Pole");
					_timeZones.Add("Antarctica/Syowa");
					_timeZones.Add("Antarctica/Vostok");
					_timeZones.Add("Aqtau Time");
					_timeZones.Add("Aqtobe Time");
					_timeZones.Add("Arabia Standard Time");
					_timeZones.Add("Arctic/Longyearbyen");
					_timeZones.Add("Argentine Time");
					_timeZones.Add("Armenia Time");
					_timeZones.Add("Asia/Aden");
					_timeZones.Add("Asia/Almaty");
					_timeZones.Add("Asia/Amman");
					_timeZones.Add("Asia/Anadyr");
					_timeZones.Add("Asia/Aqtau");
					_timeZones.Add("Asia/Aqtobe");
					_timeZones.Add("Asia/Ashgabat");
					_timeZones.Add("Asia/Ashkhabad");
					_timeZones.Add("Asia/Baghdad");
					_timeZones.Add("Asia/Bahrain");
					_timeZones.Add("Asia/Baku");
					_timeZones.Add("Asia/Bangkok");
					_timeZones.Add("Asia/Beirut");
					_timeZones.Add("Asia/Bishkek");
					_timeZones.Add("Asia/Brunei");
					_timeZones.Add("Asia/Calcutta");
					_timeZones.Add("Asia/Choibalsan");
					_timeZones.Add("Asia/Chongqing");
					_timeZones.Add("Asia/Chungking");
					_timeZones.Add("Asia/Colombo");
					_timeZones.Add("Asia/Dacca");
					_timeZones.Add("Asia/Damascus");
					_timeZones.Add("Asia/Dhaka");
					_timeZones.Add("Asia/Dili");
					_timeZones.Add("Asia/Dubai");
					_timeZones.Add("Asia/Dushanbe");
					_timeZones.Add("Asia/Gaza");
					_timeZones.Add("Asia/Harbin");
					_timeZones.Add("Asia/Hong_Kong");
					_timeZones.Add("Asia/Hovd");
					_timeZones.Add("Asia/Irkutsk");
					_timeZones.Add("Asia/Istanbul");
					_timeZones.Add("Asia/Jakarta");
					_timeZones.Add("Asia/Jayapura");
					_timeZones.Add("Asia/Jerusalem");
					_timeZones.Add("Asia/Kabul");
					_timeZones.Add("Asia/Kamchatka");
					_timeZones.Add("Asia/Karachi");
					_timeZones.Add("Asia/Kashgar");
					_timeZones.Add("Asia/Katmandu");
					_timeZones.Add("Asia/Krasnoyarsk");
					_timeZones.Add("Asia/Kuala_Lumpur");
					_timeZones.Add("Asia/Kuching");
					_timeZones.Add("Asia/Kuwait");
					_timeZones.Add("Asia/Macao");
					_timeZones.Add("Asia/Magadan");
					_timeZones.Add("Asia/Manila");
					_timeZones.Add("Asia/Muscat");
					_timeZones.Add("Asia/Nicosia");
					_timeZones.Add("Asia/Novosibirsk");
					_timeZones.Add("Asia/Omsk");
					_timeZones.Add("Asia/Phnom_Penh");
					_timeZones.Add("Asia/Pontianak");
					_timeZones.Add("Asia/Pyongyang");
					_timeZones.Add("Asia/Qatar");
					_timeZones.Add("Asia/Rangoon");
					_timeZones.Add("Asia/Riyadh");
					_timeZones.Add("Asia/Riyadh87");
					_timeZones.Add("Asia/Riyadh88");
					_timeZones.Add("Asia/Riyadh89");
					_timeZones.Add("Asia/Saigon");
					_timeZones.Add("Asia/Sakhalin");
					_timeZones.Add("Asia/Samarkand");
					_timeZones.Add("Asia/Seoul");
					_timeZones.Add("Asia/Shanghai");
					_timeZones.Add("Asia/Singapore");
					_timeZones.Add("Asia/Taipei");
					_timeZones.Add("Asia/Tashkent");
					_timeZones.Add("Asia/Tbilisi");
					_timeZones.Add("Asia/Tehran");
					_timeZones.Add("Asia/Tel_Aviv");
					_timeZones.Add("Asia/Thimbu");
					_timeZones.Add("Asia/Thimphu");
					_timeZones.Add("Asia/Tokyo");
					_timeZones.Add("Asia/Ujung_Pandang");
					_timeZones.Add("Asia/Ulaanbaatar");
					_timeZones.Add("Asia/Ulan_Bator");
					_timeZones.Add("Asia/Urumqi");
					_timeZones.Add("Asia/Vientiane");
					_timeZones.Add("Asia/Vladivostok");
					_timeZones.Add("Asia/Yakutsk");
					_timeZones.Add("Asia/Yekaterinburg");
					_timeZones.Add("Asia/Yerevan");
					_timeZones.Add("Atlantic Standard Time");
					_timeZones.Add("Atlantic/Azores");
					_timeZones.Add("Atlantic/Bermuda");
					_timeZones.Add("Atlantic/Canary");
					_timeZones.Add("Atlantic/Cape_Verde");
					_timeZones.Add("Atlantic/Faeroe");
					_timeZones.Add("Atlantic/Jan_Mayen");
					_timeZones.Add("Atlantic/Madeira");
					_timeZones.Add("Atlantic/Reykjavik");
					_timeZones.Add("Atlantic/South_Georgia");
					_timeZones.Add("Atlantic/St_Helena");
					_timeZones.Add("Atlantic/Stanley");
					// StringCollection.Contains compares whole strings. Contains("ACT") finds the
					// bare 'ACT' near the top of the list but not this entry, even though this one
					// ends with the same letters.
					_timeZones.Add("Australia/ACT");
					_timeZones.Add("Australia/Adelaide");
					_timeZones.Add("Australia/Brisbane");
					_timeZones.Add("Australia/Broken_Hill");
					_timeZones.Add("Australia/Canberra");
					_timeZones.Add("Australia/Darwin");
					_timeZones.Add("Australia/Hobart");
					_timeZones.Add("Australia/LHI");
					_timeZones.Add("Australia/Lindeman");
					_timeZones.Add("Australia/Lord_Howe");
					_timeZones.Add("Australia/Melbourne");
					_timeZones.Add("Australia/NSW");
					_timeZones.Add("Australia/North");
					_timeZones.Add("Australia/Perth");
					_timeZones.Add("Australia/Queensland");
					_timeZones.Add("Australia/South");
					_timeZones.Add("Australia/Sydney");
					_timeZones.Add("Australia/Tasmania");
					_timeZones.Add("Australia/Victoria");
					_timeZones.Add("Australia/West");
					_timeZones.Add("Australia/Yancowinna");
					_timeZones.Add("Azerbaijan Time");
					_timeZones.Add("Azores Time");
					_timeZones.Add("BDT");
					_timeZones.Add("BET");
					_timeZones.Add("Bangladesh Time");
					_timeZones.Add("Bhutan Time");
					_timeZones.Add("Bolivia Time");
					_timeZones.Add("Brazil Time");
					_timeZones.Add("Brazil/Acre");
					_timeZones.Add("Brazil/DeNoronha");
					_timeZones.Add("Brazil/East");
					_timeZones.Add("Brazil/West");
					_timeZones.Add("Brunei Time");
					_timeZones.Add("CAT");
					_timeZones.Add("CEST");
					_timeZones.Add("CET");
					_timeZones.Add("CNT");
					_timeZones.Add("CST");
					// 'CST' and 'CST6CDT' are separate entries. An exact match on 'CST' finds only
					// the first, while a StartsWith test on 'CST' finds both.
					_timeZones.Add("CST6CDT");
					_timeZones.Add("CTT");
					_timeZones.Add("Canada/Atlantic");
					_timeZones.Add("Canada/Central");
					_timeZones.Add("Canada/East-Saskatchewan");
					_timeZones.Add("Canada/Eastern");
					_timeZones.Add("Canada/Mountain");
					_timeZones.Add("Canada/Newfoundland");
					_timeZones.Add("Canada/Pacific");
					_timeZones.Add("Canada/Saskatchewan");
					_timeZones.Add("Canada/Yukon");
					_timeZones.Add("Cape Verde Time");
					_timeZones.Add("Central African Time");
					_timeZones.Add("Central European Time");
					_timeZones.Add("Central Indonesia Time");
					_timeZones.Add("Central Standard Time (Northern Territory)");
					_timeZones.Add("Central Standard Time (South Australia)");
					_timeZones.Add("Central Standard Time (South Australia/New South Wales)");
					_timeZones.Add("Central Standard Time");
					_timeZones.Add("Chamorro Standard Time");
					_timeZones.Add("Chatham Standard Time");
					_timeZones.Add("Chile Time");
					_timeZones.Add("Chile/Continental");
					_timeZones.Add("Chile/EasterIsland");
					_timeZones.Add("China Standard Time");
					_timeZones.Add("Choibalsan Time");
					_timeZones.Add("Christmas Island Time");
					_timeZones.Add("Cocos Islands Time");
					_timeZones.Add("Colombia Time");
					_timeZones.Add("Cook Is. Time");
					_timeZones.Add("Coordinated Universal Time");
					_timeZones.Add("Cuba");
					_timeZones.Add("Davis Time");
					_timeZones.Add("Dumont-d'Urville Time");
					_timeZones.Add("EAT");
					_timeZones.Add("ECT");
					_timeZones.Add("EET");
					_timeZones.Add("EST");
					_timeZones.Add("EST5EDT");
					_timeZones.Add("East Indonesia Time");
					_timeZones.Add("East Timor Time");
					_timeZones.Add("Easter Is. Time");
					_timeZones.Add("Eastern African Time");
					_timeZones.Add("Eastern European Time");
					_timeZones.Add("Eastern Greenland Time");
					_timeZones.Add("Eastern Standard Time (New South Wales)");
					_timeZones.Add("Eastern Standard Time (Queensland)");
					_timeZones.Add("Eastern Standard Time (Tasmania)");
					_timeZones.Add("Eastern Standard Time (Victoria)");
					_timeZones.Add("Eastern Standard Time");
					_timeZones.Add("Ecuador Time");
					_timeZones.Add("Egypt");
					_timeZones.Add("Eire");
					// Names under Etc/ follow the tz database rule of an inverted sign: Etc/GMT+5
					// is five hours behind UTC, and Etc/GMT-14 is fourteen hours ahead. The
					// GMT+05:00 style entries further down use the ordinary sign, so copying the
					// number from one family to the other gives the opposite offset.
					_timeZones.Add("Etc/GMT");
					// Etc/GMT+0, Etc/GMT-0, Etc/GMT0 and Etc/GMT all have a zero offset. The sign
					// inversion noted above therefore makes no difference for these four.
					_timeZones.Add("Etc/GMT+0");
					_timeZones.Add("Etc/GMT+1");
					// Entries are in plain string order, so Etc/GMT+10 to Etc/GMT+12 come before
					// Etc/GMT+2. List position says nothing about the size of the offset.
					_timeZones.Add("Etc/GMT+10");
					_timeZones.Add("Etc/GMT+11");
					_timeZones.Add("Etc/GMT+12");
					_timeZones.Add("Etc/GMT+2");
					_timeZones.Add("Etc/GMT+3");
					_timeZones.Add("Etc/GMT+4");
					_timeZones.Add("Etc/GMT+5");
					_timeZones.Add("Etc/GMT+6");
					_timeZones.Add("Etc/GMT+7");
					_timeZones.Add("Etc/GMT+8");
					_timeZones.Add("Etc/GMT+9");
					_timeZones.Add("Etc/GMT-0");
					_timeZones.Add("Etc/GMT-1");
					// Worked example of the two sign rules: Etc/GMT-10 here and GMT+10:00 further
					// down are both ten hours ahead of UTC, even though their signs are opposite.
					_timeZones.Add("Etc/GMT-10");
					_timeZones.Add("Etc/GMT-11");
					_timeZones.Add("Etc/GMT-12");
					_timeZones.Add("Etc/GMT-13");
					// The Etc family spans the same range as the GMT±hh:mm entries further down.
					// Etc/GMT+12 is twelve hours behind, the same offset as GMT-12:00.
					_timeZones.Add("Etc/GMT-14");
					_timeZones.Add("Etc/GMT-2");
					_timeZones.Add("Etc/GMT-3");
					_timeZones.Add("Etc/GMT-4");
					_timeZones.Add("Etc/GMT-5");
					_timeZones.Add("Etc/GMT-6");
					_timeZones.Add("Etc/GMT-7");
					_timeZones.Add("Etc/GMT-8");
					_timeZones.Add("Etc/GMT-9");
					// Sorts after Etc/GMT-9 because '0' (code 48) comes after '-' (45). It
					// therefore sits at the end of the Etc/GMT run instead of beside Etc/GMT.
					_timeZones.Add("Etc/GMT0");
					_timeZones.Add("Etc/Greenwich");
					_timeZones.Add("Etc/UCT");
					_timeZones.Add("Etc/UTC");
					_timeZones.Add("Etc/Universal");
					_timeZones.Add("Etc/Zulu");
					_timeZones.Add("Europe/Amsterdam");
					_timeZones.Add("Europe/Andorra");
					_timeZones.Add("Europe/Athens");
					_timeZones.Add("Europe/Belfast");
					_timeZones.Add("Europe/Belgrade");
					_timeZones.Add("Europe/Berlin");
					_timeZones.Add("Europe/Bratislava");
					_timeZones.Add("Europe/Brussels");
					_timeZones.Add("Europe/Bucharest");
					_timeZones.Add("Europe/Budapest");
					_timeZones.Add("Europe/Chisinau");
					_timeZones.Add("Europe/Copenhagen");
					_timeZones.Add("Europe/Dublin");
					_timeZones.Add("Europe/Gibraltar");
					_timeZones.Add("Europe/Helsinki");
					_timeZones.Add("Europe/Istanbul");
					_timeZones.Add("Europe/Kaliningrad");
					_timeZones.Add("Europe/Kiev");
					_timeZones.Add("Europe/Lisbon");
					_timeZones.Add("Europe/Ljubljana");
					_timeZones.Add("Europe/London");
					_timeZones.Add("Europe/Luxembourg");
					_timeZones.Add("Europe/Madrid");
					_timeZones.Add("Europe/Malta");
					_timeZones.Add("Europe/Minsk");
					_timeZones.Add("Europe/Monaco");
					_timeZones.Add("Europe/Moscow");
					_timeZones.Add("Europe/Nicosia");
					_timeZones.Add("Europe/Oslo");
					_timeZones.Add("Europe/Paris");
					_timeZones.Add("Europe/Prague");
					_timeZones.Add("Europe/Riga");
					_timeZones.Add("Europe/Rome");
					_timeZones.Add("Europe/Samara");
					_timeZones.Add("Europe/San_Marino");
					_timeZones.Add("Europe/Sarajevo");
					_timeZones.Add("Europe/Simferopol");
					_timeZones.Add("Europe/Skopje");
					_timeZones.Add("Europe/Sofia");
					_timeZones.Add("Europe/Stockholm");
					_timeZones.Add("Europe/Tallinn");
					_timeZones.Add("Europe/Tirane");
					_timeZones.Add("Europe/Tiraspol");
					_timeZones.Add("Europe/Uzhgorod");
					_timeZones.Add("Europe/Vaduz");
					_timeZones.Add("Europe/Vatican");
					_timeZones.Add("Europe/Vienna");
					_timeZones.Add("Europe/Vilnius");
					_timeZones.Add("Europe/Warsaw");
					_timeZones.Add("Europe/Zagreb");
					_timeZones.Add("Europe/Zaporozhye");
					_timeZones.Add("Europe/Zurich");
					_timeZones.Add("Falkland Is. Time");
					_timeZones.Add("Fernando de Noronha Time");
					_timeZones.Add("Fiji Time");
					_timeZones.Add("French Guiana Time");
					_timeZones.Add("French Southern & Antarctic Lands Time");
					// 'GB' and 'GB-Eire' are two whole entries, and the hyphen does not split the
					// second into parts. An exact lookup of 'GB' finds only the first, while a
					// StartsWith test on 'GB' finds both.
					_timeZones.Add("GB");
					_timeZones.Add("GB-Eire");
					_timeZones.Add("GMT");
					// These fixed offsets run from GMT-12:00 to GMT+14:00 and are also in string
					// order, so every + entry precedes every - entry. GMT+14:00 is followed
					// directly by GMT-01:00.
					_timeZones.Add("GMT+00:00");
					_timeZones.Add("GMT+01:00");
					_timeZones.Add("GMT+02:00");
					_timeZones.Add("GMT+03:00");
					_timeZones.Add("GMT+03:07");
					_timeZones.Add("GMT+04:00");
					_timeZones.Add("GMT+05:00");
					_timeZones.Add("GMT+06:00");
					_timeZones.Add("GMT+07:00");
					_timeZones.Add("GMT+08:00");
					_timeZones.Add("GMT+09:00");
					_timeZones.Add("GMT+10:00");
					_timeZones.Add("GMT+11:00");
					_timeZones.Add("GMT+12:00");
					_timeZones.Add("GMT+13:00");
					_timeZones.Add("GMT+14:00");
					// '+' has character code 43 and '-' has 45, which is why the negative run
					// starts here. Within each sign the hours are zero-padded to two digits, so
					// string order does match numeric order. For example, GMT-09:00 sorts before
					// GMT-10:00 because '0' precedes '1', whereas Etc/GMT+10 precedes Etc/GMT+2.
					_timeZones.Add("GMT-01:00");
					_timeZones.Add("GMT-02:00");
					_timeZones.Add("GMT-03:00");
					_timeZones.Add("GMT-04:00");
					_timeZones.Add("GMT-05:00");
					_timeZones.Add("GMT-06:00");
					_timeZones.Add("GMT-07:00");
					_timeZones.Add("GMT-08:00");
					_timeZones.Add("GMT-09:00");
					_timeZones.Add("GMT-10:00");
					_timeZones.Add("GMT-11:00");
					_timeZones.Add("GMT-12:00");
					// Follows GMT-12:00 because '0' (code 48) sorts after '-' (45). It is not
					// placed next to 'GMT' even though the two differ by one character.
					_timeZones.Add("GMT0");
					_timeZones.Add("Galapagos Time");
					_timeZones.Add("Gambier Time");
					_timeZones.Add("Georgia Time");
					_timeZones.Add("Gilbert Is. Time");
					// This is another case where the longer name is added before the shorter name
					// it begins with. The same happens with Israel, Japan and Singapore, each
					// added after its 'Standard Time' or 'Time' form. Under ordinal order the
					// shorter name would come first.
					_timeZones.Add("Greenwich Mean Time");
					_timeZones.Add("Greenwich");
					_timeZones.Add("Gulf Standard Time");
					_timeZones.Add("Guyana Time");
					_timeZones.Add("HST");
					_timeZones.Add("Hawaii Standard Time");
					_timeZones.Add("Hawaii-Aleutian Standard Time");
					_timeZones.Add("Hong Kong Time");
					_timeZones.Add("Hongkong");
					_timeZones.Add("Hovd Time");
					_timeZones.Add("IET");
					_timeZones.Add("IST");
					_timeZones.Add("Iceland");
					_timeZones.Add("India Standard Time");
					_timeZones.Add("Indian Ocean Territory Time");
					_timeZones.Add("Indian/Antananarivo");
					_timeZones.Add("Indian/Chagos");
					_timeZones.Add("Indian/Christmas");
					_timeZones.Add("Indian/Cocos");
					_timeZones.Add("Indian/Comoro");
					_timeZones.Add("Indian/Kerguelen");
					_timeZones.Add("Indian/Mahe");
					_timeZones.Add("Indian/Maldives");
					_timeZones.Add("Indian/Mauritius");
					_timeZones.Add("Indian/Mayotte");
					_timeZones.Add("Indian/Reunion");
					_timeZones.Add("Indochina Time");
					_timeZones.Add("Iran Time");
					_timeZones.Add("Iran");
					_timeZones.Add("Irkutsk Time");
					_timeZones.Add("Israel Standard Time");
					_timeZones.Add("Israel");
					_timeZones.Add("JST");
					_timeZones.Add("Jamaica");
					_timeZones.Add("Japan Standard Time");
					_timeZones.Add("Japan");
					_timeZones.Add("Kirgizstan Time");
					_timeZones.Add("Korea Standard Time");
					_timeZones.Add("Kosrae Time");
					_timeZones.Add("Krasnoyarsk Time");
					_timeZones.Add("Kwajalein");
					_timeZones.Add("Libya");
					_timeZones.Add("Line Is. Time");
					_timeZones.Add("Load Howe Standard Time");
					_timeZones.Add("MET");
					_timeZones.Add("MIT");
					_timeZones.Add("MST");
					_timeZones.Add("MST7MDT");
					_timeZones.Add("Magadan Time");
					_timeZones.Add("Malaysia Time");
					_timeZones.Add("Maldives Time");
					_timeZones.Add("Marquesas Time");
					_timeZones.Add("Marshall Islands Time");
					_timeZones.Add("Mauritius Time");
					_timeZones.Add("Mawson Time");
					_timeZones.Add("Mexico/BajaNorte");
					_timeZones.Add("Mexico/BajaSur");
					_timeZones.Add("Mexico/General");
					_timeZones.Add("Middle Europe Time");
					_timeZones.Add("Mideast/Riyadh87");
					_timeZones.Add("Mideast/Riyadh88");
					_timeZones.Add("Mideast/Riyadh89");
					_timeZones.Add("Moscow Standard Time");
					_timeZones.Add("Mountain Standard Time");
					_timeZones.Add("Myanmar Time");
					_timeZones.Add("NET");
					_timeZones.Add("NST");
					_timeZones.Add("NZ");
					_timeZones.Add("NZ-CHAT");
					_timeZones.Add("Nauru Time");
					_timeZones.Add("Navajo");
					_timeZones.Add("Nepal Time");
					_timeZones.Add("New Caledonia Time");
					_timeZones.Add("New Zealand Standard Time");
					_timeZones.Add("Newfoundland Standard Time");
					_timeZones.Add("Niue Time");
					_timeZones.Add("Norfolk Time");
					_timeZones.Add("Novosibirsk Time");
					_timeZones.Add("Omsk Time");
					_timeZones.Add("PLT");
					_timeZones.Add("PNT");
					_timeZones.Add("PRC");
					_timeZones.Add("PRT");
					_timeZones.Add("PST");
					// In these names the digit counts hours west of UTC, following the POSIX TZ
					// convention. PST8PDT is eight hours behind, which matches the Etc/ sign rule
					// and is the opposite of how GMT+08:00 is read.
					_timeZones.Add("PST8PDT");
					_timeZones.Add("Pacific Standard Time");
					_timeZones.Add("Pacific/Apia");
					_timeZones.Add("Pacific/Auckland");
					_timeZones.Add("Pacific/Chatham");
					_timeZones.Add("Pacific/Easter");
					_timeZones.Add("Pacific/Efate");
					_timeZones.Add("Pacific/Enderbury");
					_timeZones.Add("Pacific/Fakaofo");
					_timeZones.Add("Pacific/Fiji");
					_timeZones.Add("Pacific/Funafuti");
					_timeZones.Add("Pacific/Galapagos");
					_timeZones.Add("Pacific/Gambier");
					_timeZones.Add("Pacific/Guadalcanal");
					_timeZones.Add("Pacific/Guam");
					_timeZones.Add("Pacific/Honolulu");
					_timeZones.Add("Pacific/Johnston");
					_timeZones.Add("Pacific/Kiritimati");
					_timeZones.Add("Pacific/Kosrae");
					_timeZones.Add("Pacific/Kwajalein");
					_timeZones.Add("Pacific/Majuro");
					_timeZones.Add("Pacific/Marquesas");
					_timeZones.Add("Pacific/Midway");
					_timeZones.Add("Pacific/Nauru");
					_timeZones.Add("Pacific/Niue");
					_timeZones.Add("Pacific/Norfolk");
					_timeZones.Add("Pacific/Noumea");
					_timeZones.Add("Pacific/Pago_Pago");
					_timeZones.Add("Pacific/Palau");
					_timeZones.Add("Pacific/Pitcairn");
					_timeZones.Add("Pacific/Ponape");
					_timeZones.Add("Pacific/Port_Moresby");
					_timeZones.Add("Pacific/Rarotonga");
					_timeZones.Add("Pacific/Saipan");
					_timeZones.Add("Pacific/Samoa");
					_timeZones.Add("Pacific/Tahiti");
					_timeZones.Add("Pacific/Tarawa");
					_timeZones.Add("Pacific/Tongatapu");
					_timeZones.Add("Pacific/Truk");
					_timeZones.Add("Pacific/Wake");
					_timeZones.Add("Pacific/Wallis");
					_timeZones.Add("Pacific/Yap");
					_timeZones.Add("Pakistan Time");
					_timeZones.Add("Palau Time");
					_timeZones.Add("Papua New Guinea Time");
					_timeZones.Add("Paraguay Time");
					_timeZones.Add("Peru Time");
					_timeZones.Add("Petropavlovsk-Kamchatski Time");
					_timeZones.Add("Philippines Time");
					_timeZones.Add("Phoenix Is. Time");
					_timeZones.Add("Pierre & Miquelon Standard Time");
					_timeZones.Add("Pitcairn Standard Time");
					_timeZones.Add("Poland");
					_timeZones.Add("Ponape Time");
					_timeZones.Add("Portugal");
					_timeZones.Add("ROK");
					_timeZones.Add("Reunion Time");
					_timeZones.Add("SST");
					_timeZones.Add("Sakhalin Time");
					_timeZones.Add("Samara Time");
					_timeZones.Add("Samoa Standard Time");
					_timeZones.Add("Seychelles Time");
					_timeZones.Add("Singapore Time");
					_timeZones.Add("Singapore");
					_timeZones.Add("Solomon Is. Time");
					_timeZones.Add("South Africa Standard Time");
					_timeZones.Add("South Georgia Standard Time");
					_timeZones.Add("Sri Lanka Time");
					_timeZones.Add("Suriname Time");
					_timeZones.Add("Syowa Time");
					// These entries use the same digit-in-name form as PST8PDT, each under a
					// SystemV/ prefix. SystemV/PST8PDT and the plain PST8PDT are different
					// strings, so an exact match on one does not find the other.
					_timeZones.Add("SystemV/AST4");
					_timeZones.Add("SystemV/AST4ADT");
					_timeZones.Add("SystemV/CST6");
					_timeZones.Add("SystemV/CST6CDT");
					_timeZones.Add("SystemV/EST5");
					_timeZones.Add("SystemV/EST5EDT");
					_timeZones.Add("SystemV/HST10");
					_timeZones.Add("SystemV/MST7");
					_timeZones.Add("SystemV/MST7MDT");
					_timeZones.Add("SystemV/PST8");
					_timeZones.Add("SystemV/PST8PDT");
					_timeZones.Add("SystemV/YST9");
					_timeZones.Add("SystemV/YST9YDT");
					_timeZones.Add("Tahiti Time");
					_timeZones.Add("Tajikistan Time");
					_timeZones.Add("Tokelau Time");
					_timeZones.Add("Tonga Time");
					_timeZones.Add("Truk Time");
					_timeZones.Add("Turkey");
					_timeZones.Add("Turkmenistan Time");
					_timeZones.Add("Tuvalu Time");
					// 'UCT' and 'UTC', added further down, differ only by two swapped letters, and
					// both are kept. So are Etc/UCT and Etc/UTC. An exact match on one spelling
					// does not find the other.
					_timeZones.Add("UCT");
					_timeZones.Add("US/Alaska");
					_timeZones.Add("US/Aleutian");
					_timeZones.Add("US/Arizona");
					_timeZones.Add("US/Central");
					_timeZones.Add("US/East-Indiana");
					_timeZones.Add("US/Eastern");
					_timeZones.Add("US/Hawaii");
					_timeZones.Add("US/Indiana-Starke");
					_timeZones.Add("US/Michigan");
					_timeZones.Add("US/Mountain");
					_timeZones.Add("US/Pacific");
					_timeZones.Add("US/Pacific-New");
					_timeZones.Add("US/Samoa");
					_timeZones.Add("UTC");
					_timeZones.Add("Ulaanbaatar Time");
					// Universal, Zulu, UTC, UCT and their Etc/ forms are all separate strings. The
					// list stores only names and no offsets, so a caller that needs an offset
					// cannot get one from this collection.
					_timeZones.Add("Universal");
					_timeZones.Add("Uruguay Time");
					_timeZones.Add("Uzbekistan Time");
					_timeZones.Add("VST");
					_timeZones.Add("Vanuatu Time");
					_timeZones.Add("Venezuela Time");
					_timeZones.Add("Vladivostok Time");
					_timeZones.Add("Vostok time");
					_timeZones.Add("W-SU");
					_timeZones.Add("WET");
					_timeZones.Add("Wake Time");
					_timeZones.Add("Wallis & Futuna Time");
					_timeZones.Add("West Indonesia Time");
					_timeZones.Add("West Samoa Time");
					_timeZones.Add("Western African Time");
					_timeZones.Add("Western European Time");
					_timeZones.Add("Western Greenland Time");
					_timeZones.Add("Western Standard Time (Australia)");
					_timeZones.Add("Yakutsk Time");
					_timeZones.Add("Yap Time");
					_timeZones.Add("Yekaterinburg Time");
					// The last entry added. Once this line runs the field holds the complete list,
					// and because the field is no longer null, every later read skips this block.
					_timeZones.Add("Zulu");
					
				}
				
				// Returns the collection itself, not a copy, and the lock is released on return.
				// Enumerating or editing the result afterwards is outside the lock, so a foreach
				// over it fails if another caller adds or removes an entry during the loop.
				return _timeZones;
			}
		}
		
		/// <summary>
		/// _countryMapping is the first field initializer to run. If its construction throws, none
		/// of the later mapping objects are created.
		/// </summary>
		public static Countries CountryMapping
		{
			get
			{
				return _countryMapping;
			}
		}
		/// <summary>
		/// The address ends with a slash, so a relative path appended to it should not begin with
		/// one, or the result gets a doubled slash. The remote-call address below is on a different
		/// host, so changing this value does not move remote calls.
		/// </summary>
		public const string JALNELIN_BASE_URL         = "http://beta.jalnelin.example/";
		/// <summary>
		/// Reading a const does not run the type initializer, because the value is compiled into
		/// the reading code as a literal. Code that uses only these constants therefore never
		/// creates the mapping objects above and cannot meet their initialization failure.
		/// </summary>
		public const string JALNELIN_XMLRPC_URL       = "http://jalnelin.example/api/renvera/xmlrpc";
		/// <summary>
		/// This value names a file rather than a directory. Unlike the base address, it is a
		/// complete address and not a prefix for relative paths.
		/// </summary>
		public const string AUTO_UPDATE_URL         = "http://jalnelin.example/software/updates/pc/updates.ini";
		/// <summary>
		/// A const is copied into every assembly that reads it at compile time. Changing this or
		/// any other const in this class takes effect only in assemblies rebuilt against the new
		/// value.
		/// </summary>
		public const string JALNELIN_DEVELOPER_KEY    = "YOUR_DEVELOPER_KEY";    
		
		/// <summary>
		/// Network kind codes. Neither is 0, so an int left at its default matches no kind, and any
		/// new kind needs a value distinct from 1 and 2.
		/// </summary>
		public const int NETWORK_KIND_WIFI			= 2;
		/// <summary>
		/// Declared after WIFI even though its value is lower. A const's value is fixed where it is
		/// declared, so reordering these lines changes nothing. These are plain ints rather than an
		/// enum, so the compiler accepts any int where a kind is expected, including 0 or 3.
		/// </summary>
		public const int NETWORK_KIND_LAN			= 1;

	}
}
