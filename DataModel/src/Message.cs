/*
 * Message entity tied to two users, one through UserDataId and one, the author, through AuthorId,
 * each foreign key named by attribute after its navigation property.
 */
using System;
using Zentevel.DataModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace DataModel
{
	public class Message
	{
		public virtual int MessageId { get; set; }
		[Required]
		public virtual string Subject { get; set; }
		[Required]
		public virtual DateTime Date { get; set; }
		[Required]
		public virtual string Text { get; set; }
		public virtual bool Readed { get;set; }

		[ForeignKey("UserData")] 
		public virtual int UserDataId { get; set; }
		public virtual UserData UserData { get; set; }
		
		/// <summary>
		/// Kept as text on the message itself, besides the AuthorId link.
		/// </summary>
		[Required]
		public virtual string AuthorName { get; set; }

		[ForeignKey("Author")]
		public virtual int AuthorId { get; set; }
		public virtual UserData Author { get; set; }
	}
}
