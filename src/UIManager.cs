/*
 * Serializable groups of inspector references, covering HUD labels, panels, buttons, icon sprites
 * and status bars, so that a component holding one of these fields shows its members as nested
 * slots.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class HudLabels
{
    public Text stars;
    public Text targetMoves;
    public Text targetTime;
    /// <summary>
    /// Each name in a shared declaration is its own separate inspector slot.
    /// </summary>
    public Text currentMoves2, winTargetMoves, winTotalMoves, winBestMoves, levelName;
    public Text availableHints;
    public Text goAvailableHints;
    public Text shadowSupport;

    public Text hintAvailableHints;
}

[Serializable]
public class PanelObjects
{
    public GameObject top;
    public GameObject bottom, win, pause, hint, stageLevel, gameOver, ad, help, loading, medal, warning, goShop;
}

[Serializable]
public class ButtonRefs
{
    public Button pause, undo, restart, restart2, home, levels, levelSelect, next,
    resume, winRestart, hint, hint2, hintClose,
    goRestart, goLevels, goHint, music, shadow, language, adClose, helpClose,
    okWarning, closeWarning, goShop, goShopClose;
}

[Serializable]
public class IconSprites
{
    /// <summary>
    /// Most of these sprites come in on/off pairs, for swapping a control's look between its two
    /// states.
    /// </summary>
    public Sprite hintOn, hintOff, undoOn, undoOff, hint2On, hint2Off, on, off, disable; public Sprite restartOn, restartOff;
}

[Serializable]
public class StatusBars
{
    public GameObject target, stars, moves, time;
}
