/*
 * Fog tower view data. A default monster id drives both the lazily built MonsterVO and the
 * view-range table lookup. Range, hp and lifetime each pass a table value as the second argument
 * to PropertyProxy.GetProperty1 and cast the result to int.
 */
using System;
using System.Collections.Generic;
using WelveLia;
namespace GKView  {
    public class MapTowerVO
    {
		public int id = 19001;
		public List<MapViewPoint> listTower;
		public int[] pos;
		private MonsterVO _vo;
		
		public	MonsterVO VO
		{
			get{
				// Built once on first read; changing id afterwards keeps the old MonsterVO.
				if( _vo == null)
				{
					_vo = new MonsterVO(0,id);
				}
				return _vo;
			}
		}
		

		
        public int count
        {
            get{return listTower.Count;}
        }
		
		
        public int maxCount
        {
            get { return MapFogProxy.Instance.MaxTowerCount(); }
        }
		
		
		
		
		
        public int towerRange
        {
            get {
				// Takes the first view-point row whose OWNER_TYPE equals id.
				var defaultRange = GDSManager.Instance. viewPointsGDS.Find(f=>{return f.OWNER_TYPE == id;}).VIEW;
				return (int)PropertyProxy.Instance.GetProperty1(PropertyConstants.FOG_TOWER_VIEWRANGE,defaultRange);
				
			}
        }
		
		
        public int hp
        {
            get { return (int)PropertyProxy.Instance.GetProperty1(PropertyConstants.FOG_TOWER_HP,VO.maxHP); }
        }

        public int lifeTime
        {
            get { return (int)PropertyProxy.Instance.GetProperty1(PropertyConstants.FOG_TOWER_LIFE,VO.lifeTime); }
        }

        public Dictionary<CostConstants, int> cost
        {
            get { return VO.cost; }
        }

        public int  GetResource(CostConstants Type )
        {
			// Cost types the tower does not list read as 0.
			return cost.ContainsKey(Type)? cost[Type] : 0;
        }
    }
}
