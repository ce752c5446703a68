/*
 * Map bookmark with a kingdom, coordinates, a name and a type, built either directly through the
 * constructor or from a server record through Seed.
 */
using WelveLia;
using GKServer;
namespace GKView {
	public class BookMarkVO {
		public int id;
		public int kingdomId;
		public int x;
		public int y;
		public string name;
		public BookMarkType type;
		public bool isNew;
		public bool showDelete;
		public BookMarkVO() {}
		
		/// <summary>
		/// isNew defaults to true, so bookmarks built here are flagged new unless the caller says
		/// otherwise.
		/// </summary>
		public BookMarkVO(int id,
		                  int kid,
		                  int x,
		                  int y,
		                  string name,
		                  BookMarkType type,bool isNew = true){
			this.id = id;
			this.kingdomId = kid;
			this.x = x;
			this.y = y;
			this.name = name;
			this.type = type;
			this.isNew = isNew;
		}
		
		/// <summary>
		/// Maps world_id to kingdomId and casts the numeric type to BookMarkType. isNew and
		/// showDelete keep their current values.
		/// </summary>
		public void Seed(ApiReceiveBookMarkVO vo){
			this.id = vo.id;
			this.kingdomId = vo.world_id;
			this.x = vo.x;
			this.y = vo.y;
			this.name = vo.name;
			this.type = (BookMarkType)vo.type;
		}
		
	}
}
