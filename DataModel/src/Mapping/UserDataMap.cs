using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using DataModel;
using Zentevel.DataModel;

namespace DataModel.Mapping
{
	/// <summary>
	/// Two required links join UserData to Message; only the author link has cascade delete turned
	/// off, so the two links do not form two cascade paths into Message.
	/// </summary>
	public class UserDataMap : EntityTypeConfiguration<UserData>
	{
		public UserDataMap()
		{
			// UserData to Message relationship maps one UserData
			//to many received Messages.
			this.HasMany(u => u.Message).WithRequired(u => u.UserData).HasForeignKey(u => u.UserDataId);

			// UserData to Messages relationship maps one UserData
			//to many Author Messages without cascade delete.
			this.HasMany(u => u.SendMessages).WithRequired(u => u.Author).HasForeignKey(u => u.AuthorId)
				.WillCascadeOnDelete(false);
		}
	}
}
