/*
 * Keeps a SQLite table of watched videos, one dated row per video, listed newest first. The
 * constructor uses the running App's Conexao, which must already be open, and creates the table
 * when it is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ixranor.Models;
using SQLite;
using Xamarin.Forms;

namespace ixranor
{
    /// <summary>
    /// The watched videos, one row per video, on the connection the app opened at start.
    /// </summary>
    public class AssistidoDAO
    {
        readonly SQLiteConnection conexao;

        public AssistidoDAO()
        {
            conexao = ((App)Application.Current).Conexao;
            conexao.CreateTable<Assistido>();
        }

        /// <summary>
        /// Newest first.
        /// </summary>
        public List<Assistido> Lista
        {
            // Rows with the same date come out with the higher ID first.
            get { return conexao.Table<Assistido>().OrderByDescending(a => a.Data).ThenByDescending(a => a.ID).ToList(); }
        }

        public void AtualizarAssistido(Video video)
        {
            // An unseen video gets a new row; for a seen one, the date moves to now, so no second
            // row is added.
            var assistido = conexao.Table<Assistido>().FirstOrDefault(a => a.VideoId == video.Id);
            if (assistido == null)
            {
                conexao.Insert(new Assistido { Data = DateTime.Now, VideoId = video.Id });
            }
            else
            {
                assistido.Data = DateTime.Now;
                conexao.Update(assistido);
            }
        }
    }
}
