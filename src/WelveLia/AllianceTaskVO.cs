/*
 * Wraps a server alliance task together with its config row and works out its state. The
 * constructor and Seed share the same update: only a change of task mid reloads the config row and
 * clears cached gifts, while pos and the raw task are always replaced. Status 0 and 2 are read
 * directly. Status 1 splits into starting or completed using the alliance quest worker's remaining
 * time.
 */
using GKServer;
namespace WelveLia
{
    public class AllianceTaskVO : WelveLiaVO
    {
        public int id { get; set; }
        public int pos { get; set; }

        AllianceTaskGDS _allianceTaskGDS;

        GKServer.ApiAllianceTaskVO _apiAllianceTask;

        int[][] _gifts;

        public AllianceTaskVO(GKServer.ApiAllianceTaskVO task)
        {
            // id starts at 0 in a new object, so a task whose mid is 0 skips this block and leaves
            // the config row null.
            if (id != task.mid)
            {
                _gifts = null;
                id = task.mid;
                _allianceTaskGDS = GDSManager.Instance.allianceTaskGDS.Find(t => t.ALLIANCE_QUEST_ID == id);
            }
            pos = task.pos;
            _apiAllianceTask = task;
        }

        public void Seed(ApiAllianceTaskVO task)
        {
            if (id != task.mid)
            {
                _gifts = null;
                id = task.mid;
                _allianceTaskGDS = GDSManager.Instance.allianceTaskGDS.Find(t => t.ALLIANCE_QUEST_ID == id);
            }
            pos = task.pos;
            _apiAllianceTask = task;
        }

        public AllianceTaskGDS AllianceTaskGDS { get { return _allianceTaskGDS; } }
        public ApiAllianceTaskVO ApiAllianceTaskVO { get { return _apiAllianceTask; } }

        public int leftTime()
        {
            Worker worker = CityProxy.Instance.GetAllianceQuestWorker();
            return worker != null ? worker.Lefttime : 0;
        }

        /// <summary>
        /// With no quest worker, percent reads 1, while leftTime reads 0.
        /// </summary>
        public float percent()
        {
            Worker worker = CityProxy.Instance.GetAllianceQuestWorker();
            return worker != null ? worker.percent : 1;
        }

        public bool isTaskStarting()
        {
            Worker worker = CityProxy.Instance.GetAllianceQuestWorker();
            // With no quest worker, status 1 counts as starting and never as completed.
            return _apiAllianceTask.status == 1 && (worker == null || worker.Lefttime > 0);
        }

        public bool isTaskCompleted()
        {
            Worker worker = CityProxy.Instance.GetAllianceQuestWorker();
            return _apiAllianceTask.status == 1 && (worker != null && worker.Lefttime <= 0);
        }

        public bool isTaskClosing()
        {
            return _apiAllianceTask.status == 0;
        }

        public bool isTaskRemoving()
        {
            return _apiAllianceTask.status == 2;
        }

        public bool isSpecialTask()
        {
            // Needs the config row; if the Find above matched nothing, this throws.
            return _allianceTaskGDS.LIMITHELP > 0;
        }

		public int[][] gifts
		{
			get 
			{
				// Parsed once and cached; Seed clears the cache only when the task id changes.
				if(_gifts == null)
				{
					_allianceTaskGDS.ParseGift(out _gifts);
				}
				return _gifts; 
			}
		}
    }
}
