/*
 * Wraps a single list of ActivityServerVO entries as a GKServerVO payload.
 */
using System.Collections.Generic;
using WelveLia;
namespace GKServer {
    public class ActivityListServerVO:GKServerVO {
       public List<ActivityServerVO> list;
    }
}
