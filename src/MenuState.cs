/*
 * Lists the menu screens as enum values, numbered from zero in declared order.
 */
using System;

[Serializable]
public enum MenuState
{
 Info,
 Sponsor,
 Shop,
 ShowRoom,
 SeasonOptions,
 Store,
 Stats,
 GameOptions
}
