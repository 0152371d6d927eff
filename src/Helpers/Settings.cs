/*
 * Persists app state as key/value pairs through the Plugin.Settings cross-platform store, so
 * values survive restarts. Each property reads its key with a default of false or an empty string
 * when the key is unset, and writes by add-or-update. Most Sync flags are set to true while
 * SyncWithSQL replaces the matching local table and are set back to false afterward. EventCode
 * selects the event that every sync request targets.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace MelbeTor.Helpers
{
	/// <summary>
	/// SharedCode code for getting and setting the settings.
	/// </summary>
	public static class Settings
	{
		/// <summary>
		/// Returned by the string getters when their key has never been written.
		/// </summary>
		private static readonly string stringDefault = string.Empty;

		private static readonly bool booleanDefault = false;

		/// <summary>
		/// These strings are the stored key names; renaming one leaves earlier saved values under
		/// the old key, so the getter falls back to its default.
		/// </summary>
		private const string personId = "personId";

		private const string hasEnterEvent = "hasEnterEvent";

		private const string isRemembered = "isRemembered";

		//Events
		private const string eventCode = "eventCode";
		private const string secondTime = "secondTime";
		private const string var1 = "var1";
		private const string eventPrevious = "eventPrevious";

		private const string syncConferencist = "syncConferencist";
		private const string syncEvent = "syncEvent";
		private const string syncGalery = "syncGalery";
		private const string syncPlaces = "syncPlaces";
		private const string syncPublish = "syncPublish";
		private const string syncSchedule = "syncSchedule";
		private const string syncDay = "syncDay";
		private const string syncSponsor = "syncSponsor";
		private const string syncNews = "syncNews";
		private const string syncMenu = "syncMenu";
		private const string printBadge = "printBadge";


		/// <summary>
		/// This is resolved on each access; CrossSettings.Current supplies the platform
		/// implementation.
		/// </summary>
		private static ISettings AppSettings {
			get {
				return CrossSettings.Current;
			}
		}



		/// <summary>
		/// SyncWithSQL sets this to true while it replaces the local Menu rows and back to false
		/// afterward.
		/// </summary>
		public static bool SyncMenu {
			get { return AppSettings.GetValueOrDefault (syncMenu, booleanDefault); }
			set { AppSettings.AddOrUpdateValue (syncMenu, value); }
		}

		public static bool PrintBadge {
			get { return AppSettings.GetValueOrDefault (printBadge, booleanDefault); }
			set { AppSettings.AddOrUpdateValue (printBadge, value); }
		}

		/// <summary>
		/// SyncWithSQL sets this to true while it replaces the local News rows and back to false
		/// afterward.
		/// </summary>
		public static bool SyncNews {
			get { return AppSettings.GetValueOrDefault (syncNews, booleanDefault); }
			set { AppSettings.AddOrUpdateValue (syncNews, value); }
		}

		/// <summary>
		/// SyncWithSQL sets this to true while it replaces the local Sponsor rows and back to false
		/// afterward.
		/// </summary>
		public static bool SyncSponsor {
			get { return AppSettings.GetValueOrDefault (syncSponsor, booleanDefault); }
			set { AppSettings.AddOrUpdateValue (syncSponsor, value); }
		}

		/// <summary>
		/// SyncWithSQL sets this to true while it replaces the local Day rows and back to false
		/// afterward.
		/// </summary>
		public static bool SyncDay {
			get { return AppSettings.GetValueOrDefault (syncDay, booleanDefault); }
			set { AppSettings.AddOrUpdateValue (syncDay, value); }
		}

		/// <summary>
		/// SyncWithSQL sets this to true while it replaces the local Schedule rows and back to
		/// false afterward.
		/// </summary>
		public static bool SyncSchedule {
			get { return AppSettings.GetValueOrDefault (syncSchedule, booleanDefault); }
			set { AppSettings.AddOrUpdateValue (syncSchedule, value); }
		}


		/// <summary>
		/// SyncWithSQL sets this to true while it replaces the local Publish rows and back to false
		/// afterward.
		/// </summary>
		public static bool SyncPublish {
			get { return AppSettings.GetValueOrDefault (syncPublish, booleanDefault); }
			set { AppSettings.AddOrUpdateValue (syncPublish, value); }
		}


		/// <summary>
		/// SyncWithSQL only ever writes false to this flag, either when it clears all flags after
		/// an error or in the path that saves server versions without downloading anything.
		/// </summary>
		public static bool SyncPlaces {
			get { return AppSettings.GetValueOrDefault (syncPlaces, booleanDefault); }
			set { AppSettings.AddOrUpdateValue (syncPlaces, value); }
		}

		/// <summary>
		/// SyncWithSQL sets this to true while it refreshes the local gallery rows and back to
		/// false afterward.
		/// </summary>
		public static bool SyncGalery {
			get { return AppSettings.GetValueOrDefault (syncGalery, booleanDefault); }
			set { AppSettings.AddOrUpdateValue (syncGalery, value); }
		}

		/// <summary>
		/// SyncWithSQL sets this to true while it adds the downloaded Conferencist rows and back to
		/// false afterward.
		/// </summary>
		public static bool SyncConferencist {
			get { return AppSettings.GetValueOrDefault (syncConferencist, booleanDefault); }
			set { AppSettings.AddOrUpdateValue (syncConferencist, value); }
		}

		/// <summary>
		/// SyncWithSQL sets this to true while it replaces the stored event and back to false
		/// afterward.
		/// </summary>
		public static bool SyncEvent {
			get { return AppSettings.GetValueOrDefault (syncEvent, booleanDefault); }
			set { AppSettings.AddOrUpdateValue (syncEvent, value); }
		}

		public static bool SecondTime {
			get { return AppSettings.GetValueOrDefault (secondTime, booleanDefault); }
			set { AppSettings.AddOrUpdateValue (secondTime, value); }
		}

		public static bool IsRemembered {
			get { return AppSettings.GetValueOrDefault (isRemembered, booleanDefault); }
			set { AppSettings.AddOrUpdateValue (isRemembered, value); }
		}

		public static bool HasEnterEvent {
			get { return AppSettings.GetValueOrDefault (hasEnterEvent, booleanDefault); }
			set { AppSettings.AddOrUpdateValue (hasEnterEvent, value); }
		}

		/// <summary>
		/// SyncWithSQL passes this to every download request. The Day request parses it with
		/// int.Parse, so it must hold a number whenever a Day sync is due.
		/// </summary>
		public static string EventCode {
			get { return AppSettings.GetValueOrDefault (eventCode, stringDefault); }
			set { AppSettings.AddOrUpdateValue (eventCode, value); }
		}

		public static string Var1 {
			get { return AppSettings.GetValueOrDefault (var1, stringDefault); }
			set { AppSettings.AddOrUpdateValue (var1, value); }
		}

		public static string PersonId {
			get { return AppSettings.GetValueOrDefault (personId, stringDefault); }
			set { AppSettings.AddOrUpdateValue (personId, value); }
		}

		public static string EventPrevious {
			get { return AppSettings.GetValueOrDefault (eventPrevious, stringDefault); }
			set { AppSettings.AddOrUpdateValue (eventPrevious, value); }
		}

	}
}
