/*
 * Holds no fields or behaviour and has only a parameterless constructor.
 */
using UnityEngine;

public class EinsteinRawBoardHeader
{

    public EinsteinRawBoardHeader()
    {

    }

}
