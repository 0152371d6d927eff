/*
 * One SQLite row per user rating of a conferencist; the database assigns IdCalification on insert.
 */
using SQLite.Net.Attributes;

namespace MelbeTor.Models
{
    public class CalificationConferencistModel
    {
        [PrimaryKey, AutoIncrement]
        public int IdCalification 
        { set; get; }

        public int Value 
        { set; get; }

        public string UserId 
        { set; get; }

        public int ConferencistId 
        { set; get; }
    }
}
