/*
 * Reads the training volume from a fixed game config key, converts it to int, and returns 10 when
 * that key is missing.
 */
using System;
using WelveLia;

public class PlayerInit
{
    public static int TRAINING_VOLUME
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(101008))
            {
                return Convert.ToInt32(GDSManager.Instance.gameconfigGDS[101008]);
            }
            return 10;
        }
    }
}
