/*
 * Maps rows of the SQLite table summary to objects, using sqlite-net attributes for the column
 * names and an auto-incremented _id key; CreateDateTime is derived from the CreatedAt text rather
 * than kept on its own.
 */
using System;
using System.ComponentModel;

using SQLite;

namespace TrignoAvantiAndroid.TrignoDB
{
    [Table("summary")]
    public class SummaryItemDB : INotifyPropertyChanged
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }
        [Column("name")]
        public string Name { get; set; }
        [Column("description")]
        public string Description { get; set; }
        [Column("file_id")]
        public string FileID { get; set; }
        [Column("image_path")]
        public string ImagePath { get; set; }
        [Column("file_path")]
        public string FilePath { get; set; }
        [Column("icon_path")]
        public string IconPath { get; set; }
        [Column("created_at")]
        public string CreatedAt { get; set; }
        /// <summary>
        /// Parses CreatedAt on each read and returns DateTime's default value when the text is
        /// missing or not a valid date; the empty setter discards anything assigned, including
        /// values loaded from this column.
        /// </summary>
        [Column("CreateDateTime")]
        public DateTime CreateDateTime
        {
            get
            {
                DateTime result;
                return (DateTime.TryParse(CreatedAt, out result)) ? result : new DateTime();

            }
            set { }
        }
        [Column("updated_at")]
        public string UpdatedAt { get; set; }

        #region INotifyPropertyChanged interface  

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given property name, only when there is at least one
        /// subscriber.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this,
                    new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }

}
