/*
 * Wraps one SQLite connection for generic insert, read, update and delete calls on the app's
 * models. The constructor resolves the platform IConfig through DependencyService, opens
 * MelbeTor.db3 in its DirectoryDB and creates each model table, so it must finish before any other
 * method runs. The instance owns the connection and Dispose closes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using SQLite.Net;
using SQLiteNetExtensions.Extensions;
using Xamarin.Forms;
using MelbeTor.Interfaces;
using MelbeTor.Models;

namespace MelbeTor.SQLiteData
{
    public class DataAccess : IDisposable
    {
        SQLiteConnection connection;

        public DataAccess()
        {
            IConfig config = DependencyService.Get<IConfig>();
            //Create DataBase  

            connection = new SQLiteConnection(config.Platform, System.IO.Path.Combine(config.DirectoryDB, "MelbeTor.db3"));           

            //Create Tables 
            connection.CreateTable<Client>();
            // CreateTable only creates a table when it is missing and keeps existing rows; a model
            // type not listed here has no table to store into.
            connection.CreateTable<MyPhoto>();
            connection.CreateTable<GalleryModel>();
            connection.CreateTable<NewsModel>();
            connection.CreateTable<Models.Menu>();
            connection.CreateTable<Event>();
            connection.CreateTable<Favorite>();
            connection.CreateTable<EventModel>();
            connection.CreateTable<ConferencistModel>();
            connection.CreateTable<PersonModel>();            
            connection.CreateTable<PublishModel>();
            connection.CreateTable<Place>();
            connection.CreateTable<PlacesType>();
            connection.CreateTable<ScheduleModel>();
            connection.CreateTable<DayModel>();
            connection.CreateTable<CalificationConferencistModel>();
            connection.CreateTable<CalificationScheduleModel>();
            connection.CreateTable<Notification>();
            connection.CreateTable<Question>();
            connection.CreateTable<Answer>();
            connection.CreateTable<QuestionAnswer>();
            connection.CreateTable<Person>();
            connection.CreateTable<SponsorModel>();
            connection.CreateTable<VersionsAppModel>();
            connection.CreateTable<MyScheduleModel>();
            connection.CreateTable<GeneralIconsModel>();
            
        }

        /// <summary>
        /// Plain insert: for a model whose [PrimaryKey] is not auto-incremented, such as
        /// EventModel, a repeated id raises a SQLite constraint error, while Save overwrites
        /// instead.
        /// </summary>
        public void Insert<T>(T model)
        {
            connection.Insert(model);
        }

        /// <summary>
        /// Update and Delete locate the row by the model's primary key.
        /// </summary>
        public void Update<T>(T model)
        {
            connection.Update(model);
        }

        public void Delete<T>(T model)
        {
            connection.Delete(model);
        }

        public void DeleteAll<T>() where T : class
        {
            connection.DeleteAll<T>();
        }

        /// <summary>
        /// InsertOrReplace writes a new row or replaces the one with the same primary key, so
        /// repeated saves of one EventId leave a single row.
        /// </summary>
        public void Save<T>(T model)
        {
            connection.InsertOrReplace(model);
        }

        /// <summary>
        /// With children, SQLiteNetExtensions loads related objects for every row before the first
        /// is taken; either way an empty table returns null.
        /// </summary>
        public T First<T>(bool WithChildren) where T: class
        {
            if (WithChildren)
                return connection.GetAllWithChildren<T>().FirstOrDefault();
            else
                return connection.Table<T>().FirstOrDefault();
            
        }

        public List<T> GetList<T>(bool WithChildren) where T : class
        {
            if (WithChildren)
                return connection.GetAllWithChildren<T>().ToList();
            else
                return connection.Table<T>().ToList();
        }

        /// <summary>
        /// Reads the whole table into memory and returns the first row whose GetHashCode equals pk,
        /// or null; this matches by id only for models that return their key from GetHashCode, as
        /// ConferencistModel and EventModel do.
        /// </summary>
        public T Find<T>(int pk, bool WithChildren) where T : class
        {
            if (WithChildren)
                return connection.GetAllWithChildren<T>().
                    FirstOrDefault(m => m.GetHashCode() == pk);
            else
                return connection.Table<T>().ToList().
                    FirstOrDefault(m => m.GetHashCode() == pk);
        }

        public void Dispose()
        {
            connection.Dispose();
        }
    }
}
