/*
 * Download categories numbered upward from 1, so BINARY is 2 and FONT is 6.
 */
using UnityEngine;

public enum DownLoadType
{
    IMAGE = 1,
    BINARY,
    TXT,
    BUNDLE,
    AUDIO,
    FONT,
}
