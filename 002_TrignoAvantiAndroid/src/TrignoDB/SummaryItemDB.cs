/*
 * Maps summary records to the Items table; Id is stored in column _id and numbered by SQLite on
 * insert.
 */
using System;
using SQLite;

namespace TrignoAvantiAndroid.TrignoDB
{
    [Table("Items")]
    public class SummaryItemDB
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }
        public string Name { get; set; }
        public DateTime CreateDateTime { get; set; }
        public string Content { get; set; }
    }
}
