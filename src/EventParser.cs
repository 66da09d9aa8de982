/*
 * Base for parsers that declare one main message code and its sub-codes.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class EventParser : MonoBehaviour {
    public abstract CMD_GAME MainMessage { get; }

    public abstract List<CMD_GAME> listSubMessages { get; }
}
