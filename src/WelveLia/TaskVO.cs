/*
 * Wraps a task record and links it to two rows of the task table, one found by the task's id and
 * one by its prize id. Seed replaces the wrapped record and repeats a lookup only when the
 * matching id changes; the constructor just calls Seed. Completion checks are handed to TaskProxy
 * with this wrapper.
 */
using GKServer;

namespace WelveLia
{
    public class TaskVO : WelveLiaVO
    {
        private TaskGDS _taskGDS;

        private ApiTaskVO _apiTask;

        private TaskGDS _prizeTaskGDS;


        public TaskVO(ApiTaskVO task)
        {
            Seed(task);
        }

        public void Seed(ApiTaskVO task)
        {
            // The search runs only when the id changes, and the same rule guards the prize lookup
            // below.
            if (id != task.id)
            {
                id = task.id;
                _taskGDS = GDSManager.Instance.taskGDS.Find(t => t.MISSION_ID == id);
                _missionName = null;
            }

            if (prizeId != task.prize_id)
            {
                prizeId = task.prize_id;
                _prizeTaskGDS = GDSManager.Instance.taskGDS.Find(t => t.MISSION_ID == prizeId);
            }

            // The record itself is replaced on every call, even when both ids match.
            _apiTask = task;

        }

        public int id { get; set; }
        public int prizeId { get; set; }

        private string _missionName;
        public string MissionName
        {
            get
            {
                // The localized name is cached on first read and is cleared when Seed later
                // changes the id.
                if (_missionName == null)
                {
                    _missionName = SELSAVIO.I18N.I18n.T(_taskGDS.MISSION_NAME);
                }
                return _missionName;
            }
        }

        public TaskGDS TaskGDS
        {
            get
            {
                return _taskGDS;
            }
        }

        public TaskGDS PrizeTaskGDS
        {
            get
            {
                return _prizeTaskGDS;
            }
        }

        public ApiTaskVO ApiTaskVO
        {
            get
            {
                return _apiTask;
            }
        }


        public bool isTaskCompleted()
        {
            return TaskProxy.Instance.isTaskCompleted(this);
        }


        public int getCompletedTaskId()
        {
            return TaskProxy.Instance.getCompletedTaskId(this);
        }

    }
}
