/*
 * One watched video as stored by SQLite: the video's id and a date, with the full Video kept only
 * in memory.
 */
using System;
using SQLite;
namespace ixranor.Models
{
    public class Assistido
    {
        [AutoIncrement, PrimaryKey]
        public int ID { get; set;}
        public DateTime Data { get; set; }
        public int VideoId { get; set; }

        [Ignore]
        public Video Video { get; set; }
    }
}
