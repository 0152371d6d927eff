/*
 * Refreshes the local SQLite copy of an event's data from web services when the device is online.
 * It loads per-entity version records locally and from the server, then compares the version for
 * each of nine entity names. For each version that differs, it downloads that entity for
 * Settings.EventCode, replaces the local rows when the download is not empty, and keeps the
 * matching Settings flag true meanwhile. Server versions are saved at the end, so an entity is
 * fetched again only after its server version changes. Any exception clears every sync flag and
 * ends the sync without rethrowing.
 */
using System;
using System.Collections.Generic;
using Plugin.Connectivity;
using Plugin.DeviceInfo;
using MelbeTor.Models;
using MelbeTor.WebServices;
using System.Threading.Tasks;
using MelbeTor.SQLiteData;
using MelbeTor.Services;
using System.Linq;

namespace MelbeTor.Helpers
{
	public static class SyncWithSQL
	{
		public static async Task StartSync ()
		{
			try {
				// When offline, the method returns without touching local data or flags.
				if (CrossConnectivity.Current.IsConnected) {

					DataService db = new DataService ();
					SQLiteVersionApp _SQLiteVersionApp = new SQLiteVersionApp ();


					EventWebServices _EventWebServices = new EventWebServices ();
					SQLiteEvent CoreEvent = new SQLiteEvent ();

					ConferencistWebServices _ConferencistWebServices = new ConferencistWebServices ();
					SQLiteConferencist CoreConferencist = new SQLiteConferencist ();

					PersonServices _PersonWebServices = new PersonServices ();
					SQLitePerson CorePerson = new SQLitePerson ();

					PublishWebService _PublishWebService = new PublishWebService ();
					SQLitePublish CorePublish = new SQLitePublish ();

					ScheduleWebServices _ScheduleWebServices = new ScheduleWebServices ();
					SQLiteSchedule CoreSchedule = new SQLiteSchedule ();

					DayScheduleWebServices _DayScheduleWebServices = new DayScheduleWebServices ();
					SQLiteDay CoreDay = new SQLiteDay ();

					VersionsAppWebServices _VersionsAppWebServices = new VersionsAppWebServices ();


					List<VersionsAppModel> listVesionLocal = new List<VersionsAppModel> ();
					listVesionLocal = _SQLiteVersionApp.GetVersionApp ();

					List<VersionsAppModel> listVersionsServer = new List<VersionsAppModel> ();
					listVersionsServer = await _VersionsAppWebServices.GetAllVersionsApp (Settings.EventCode);

					// With no local records, the server list is adopted as the local one, so every
					// version compares equal, nothing is downloaded on this pass, and only the
					// server versions are saved.
					if (listVesionLocal.Count == 0 && listVersionsServer.Count > 0) {
						listVesionLocal = listVersionsServer;
					}

					// A local list of another length is matched to the server's entities: an
					// entity with no local version counts as changed, so the compare below runs.
					if (listVesionLocal.Count != listVersionsServer.Count) {
						// For example, if the server has Event and News but only Event is stored
						// locally, the result keeps the local Event record and adds a News record
						// with no version set, so News is compared against an unset version.
						listVesionLocal = listVersionsServer.Select (s => listVesionLocal.Find (l => l.EntityModel == s.EntityModel) ?? new VersionsAppModel { EntityModel = s.EntityModel }).ToList ();
					}

					if (listVersionsServer != null && listVesionLocal != null) {
						// After the matching above the two lists have the same length.
						if (listVesionLocal.Count == listVersionsServer.Count) {

							if (listVersionsServer.Count > 0 && listVesionLocal.Count > 0) {

								// Each check takes the first record with the entity name from each
								// list. If the server lacks that name, FirstOrDefault yields null
								// and reading Version throws, so the catch clears all flags and
								// skips the remaining entities and the version save.
								if (listVesionLocal.FindAll (p => p.EntityModel.Equals ("Event")).FirstOrDefault ().Version != listVersionsServer.FindAll (p => p.EntityModel.Equals ("Event")).FirstOrDefault ().Version) {
									// The flag stays true while the download and write run. It is
									// reset afterward even when the download is empty.
									Settings.SyncEvent = true;

									List<EventModel> Event = new List<EventModel> ();
									Event = await _EventWebServices.GetAllEvent (Settings.EventCode);

									// An empty download leaves the existing rows in place;
									// otherwise the table is cleared and only the first returned
									// event is stored.
									if (Event.Count > 0) {
										CoreEvent.DeleteEvent ();
										CoreEvent.AddEvent (Event.FirstOrDefault ());

									} 
									Settings.SyncEvent = false;
								}

								if (listVesionLocal.FindAll (p => p.EntityModel.Equals ("Conferencist")).FirstOrDefault ().Version != listVersionsServer.FindAll (p => p.EntityModel.Equals ("Conferencist")).FirstOrDefault ().Version) {
									Settings.SyncConferencist = true;

									List<ConferencistModel> Conferencist = new List<ConferencistModel> ();
									Conferencist = await _ConferencistWebServices.GetAllConferencist (Settings.EventCode);

									if (Conferencist.Count > 0) {
										// Conferencist rows are added here without a prior
										// DeleteAll, unlike the other entities.
										CoreConferencist.AddConferencist (Conferencist);
									}

									Settings.SyncConferencist = false;
								}

								if (listVesionLocal.FindAll (p => p.EntityModel.Equals ("Publish")).FirstOrDefault ().Version != listVersionsServer.FindAll (p => p.EntityModel.Equals ("Publish")).FirstOrDefault ().Version) {
									Settings.SyncPublish = true;

									List<PublishModel> Publish = new List<PublishModel> ();
									Publish = await _PublishWebService.GetAllPublish (Settings.EventCode);

									if (Publish.Count > 0) {
										// Clearing before inserting makes the table match the
										// server list instead of keeping rows the server no longer
										// returns.
										db.DeleteAll <PublishModel> ();
										CorePublish.AddPublish (Publish);
									}

									Settings.SyncPublish = false;
								}



								if (listVesionLocal.FindAll (p => p.EntityModel.Equals ("Schedule")).FirstOrDefault ().Version != listVersionsServer.FindAll (p => p.EntityModel.Equals ("Schedule")).FirstOrDefault ().Version) {
									Settings.SyncSchedule = true;

									List<ScheduleModel> Schedule = new List<ScheduleModel> ();
									Schedule = await _ScheduleWebServices.GetAllSchedule (Settings.EventCode);

									if (Schedule.Count > 0) {
										db.DeleteAll <ScheduleModel> ();
										CoreSchedule.AddSchedule (Schedule);
									}

									Settings.SyncSchedule = false;
								}

								if (listVesionLocal.FindAll (p => p.EntityModel.Equals ("Day")).FirstOrDefault ().Version != listVersionsServer.FindAll (p => p.EntityModel.Equals ("Day")).FirstOrDefault ().Version) {
									Settings.SyncDay = true;

									List<DayModel> Day = new List<DayModel> ();
									// This request takes an int, so a non-numeric EventCode makes
									// int.Parse throw, and the catch then ends the sync.
									Day = await _DayScheduleWebServices.GetAllDaySchedule (int.Parse (Settings.EventCode));

									if (Day.Count > 0) {
										db.DeleteAll <DayModel> ();
										CoreDay.AddDay (Day);
									}

									Settings.SyncDay = false;
								}

								// Galery, Sponsor, Menu and News are written through
								// DataService.Save rather than through entity-specific SQLite
								// classes.
								if (listVesionLocal.FindAll (p => p.EntityModel.Equals ("Galery")).FirstOrDefault ().Version != listVersionsServer.FindAll (p => p.EntityModel.Equals ("Galery")).FirstOrDefault ().Version) {
									Settings.SyncGalery = true;

									GalleryWebServices _GalleryWebServices = new GalleryWebServices ();

									List<GalleryModel> Gallery = new List<GalleryModel> ();
									Gallery = await _GalleryWebServices.GetAllGallery (Settings.EventCode);

									if (Gallery.Count > 0) {
										db.DeleteAll <GalleryModel> ();
										db.Save <GalleryModel> (Gallery);
									}

									Settings.SyncGalery = false;
								}

								if (listVesionLocal.FindAll (p => p.EntityModel.Equals ("Sponsor")).FirstOrDefault ().Version != listVersionsServer.FindAll (p => p.EntityModel.Equals ("Sponsor")).FirstOrDefault ().Version) {
									Settings.SyncSponsor = true;

									SponsorWebServices _SponsorWebServices = new SponsorWebServices ();

									List<SponsorModel> Sponsor = new List<SponsorModel> ();
									Sponsor = await _SponsorWebServices.GetAllSponsor (Settings.EventCode);

									if (Sponsor.Count > 0) {
										db.DeleteAll <SponsorModel> ();
										db.Save <SponsorModel> (Sponsor);
									}

									Settings.SyncSponsor = false;
								}

								if (listVesionLocal.FindAll (p => p.EntityModel.Equals ("Menu")).FirstOrDefault ().Version != listVersionsServer.FindAll (p => p.EntityModel.Equals ("Menu")).FirstOrDefault ().Version) {
									Settings.SyncMenu = true;

									ClientWebServices _MenuWebServices = new ClientWebServices ();

									List<Menu> Menu = new List<Menu> ();
									Menu = await _MenuWebServices.GetAllMenu (Settings.EventCode);

									if (Menu.Count > 0) {
										db.DeleteAll <Menu> ();
										db.Save <Menu> (Menu);
									}

									Settings.SyncMenu = false;
								}
								  
								if (listVesionLocal.FindAll (p => p.EntityModel.Equals ("News")).FirstOrDefault ().Version != listVersionsServer.FindAll (p => p.EntityModel.Equals ("News")).FirstOrDefault ().Version) {
									Settings.SyncNews = true;

									List<NewsModel> News = null;

									NewsWebServices _NewsWebServices = new NewsWebServices ();


									News = await _NewsWebServices.GetAllNews (Settings.EventCode);

									if (News.Count > 0) {
										db.DeleteAll <NewsModel> ();
										db.Save <NewsModel> (News);
									}										

									Settings.SyncNews = false;
								}

								// This runs only after every differing entity has been processed.
								// If a step throws before this, the old local versions remain, so
								// the next sync tries those entities again.
								_SQLiteVersionApp.AddListVersionsApp (listVersionsServer);

							}
						} else {

							// This path saves the server versions without downloading any entity
							// and clears every sync flag.
							if (listVersionsServer.Count > 0) {
								_SQLiteVersionApp.AddListVersionsApp (listVersionsServer);


								Settings.SyncConferencist = false;
								Settings.SyncEvent = false;
								Settings.SyncGalery = false;
								Settings.SyncPlaces = false;
								Settings.SyncPublish = false;
								Settings.SyncSchedule = false;
								Settings.SyncDay = false;
								Settings.SyncSponsor = false;
								Settings.SyncNews = false;
								Settings.SyncMenu = false;
							}
						}
					}
				}
			} catch (Exception) {

				// Resetting every flag keeps none of them stuck at true after a failed step; the
				// exception is swallowed, so the returned task completes normally.
				Settings.SyncConferencist = false;
				Settings.SyncEvent = false;
				Settings.SyncGalery = false;
				Settings.SyncPlaces = false;
				Settings.SyncPublish = false;
				Settings.SyncSchedule = false;
				Settings.SyncDay = false;
				Settings.SyncSponsor = false;
				Settings.SyncNews = false;
				Settings.SyncMenu = false;
			}
		}
	}
}
