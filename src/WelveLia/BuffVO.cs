/*
 * Wraps a server buff record so that each property reads and writes the matching field of the
 * wrapped ApiBuffVO. Along the way, sub_type becomes subType, buff_id becomes itemId, and
 * start_time and end_time become startTime and endTime.
 */
using GKServer;

namespace WelveLia
{
    public class BuffVO : WelveLiaVO
    {
        private ApiBuffVO _apiBuff;

        /// <summary>
        /// BuffVO keeps no buff fields of its own, so every value comes from the record passed here
        /// or the one assigned later through the ApiBuffVO property.
        /// </summary>
        public BuffVO(ApiBuffVO buffgds)
        {
            _apiBuff = buffgds;
        }

        public int type
        {
            get
            {
                return _apiBuff.type;
            }
            set
            {
                _apiBuff.type = value;
            }
        }

        public int subType
        {
            get
            {
                return _apiBuff.sub_type;
            }
            set
            {
                _apiBuff.sub_type = value;
            }
        }

        public long itemId
        {
            get
            {
                return _apiBuff.buff_id;
            }
            set
            {
                _apiBuff.buff_id = value;
            }
        }

        public int startTime
        {
            get
            {
                return _apiBuff.start_time;
            }
            set
            {
                _apiBuff.start_time = value;
            }
        }

        public int endTime
        {
            get
            {
                return _apiBuff.end_time;
            }
            set
            {
                _apiBuff.end_time = value;
            }
        }

        public int status
        {
            get
            {
                return _apiBuff.status;
            }
            set
            {
                _apiBuff.status = value;
            }
        }

        public ApiBuffVO ApiBuffVO
        {
            get
            {
                return _apiBuff;
            }
            // Replacing the record switches every property above to the new record's values at
            // once.
            set
            {
                _apiBuff = value;
            }
        }
    }
}
