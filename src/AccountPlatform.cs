/*
 * Enumerates account platforms; GUEST is 0 and the rest follow in order.
 */
using UnityEngine;

public enum AccountPlatform
{
    GUEST = 0,
    TAOBAO,
    UC,
    LENGJING,
    
}
