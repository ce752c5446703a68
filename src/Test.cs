/*
 * At start, loads a MapLib asset from Resources; it also declares private packet shapes, each with
 * a header and an untyped body.
 */
using System.Collections.Generic;
using UnityEngine;

public class Test : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Resources.Load returns null when no MapLib asset with this path exists under a Resources
        // folder.
        MapLib _mapLib = Resources.Load<MapLib>("-MapLib");




    }

    /// <summary>
    /// Packet's header adds succ to the no and cmd fields that ClientPacket's header has; Error
    /// holds an error number, message, argument list and type.
    /// </summary>
    private class Packet
    {
        public Header header;
        public object body;

        public class Header
        {
            public int no;
            public int cmd;
            public int succ;
        }

        public class Body
        {
            public object PayLoad;
        }

        public class Error
        {
            public int error_no;
            public string error_msg;
            public List<object> error_args;
            public int error_type;
        }
    }

    private class ClientPacket
    {
        public Header header;
        public object body;

        public class Header
        {
            public int no;
            public int cmd;
        }
    }
}
