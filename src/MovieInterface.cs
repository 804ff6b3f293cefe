/*
 * Declares parameterless init and action calls plus On-prefixed handlers for a movie object.
 */
using System;

internal interface MovieInterface
{
    void f_Init();
    void Action();
    void OnInit();
    void OnAction();
    void OnOverAction();
}
