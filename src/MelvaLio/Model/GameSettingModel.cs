/*
 * Holds game settings read from one DataRow: an id, a mecha mode, horizontal and vertical camera
 * limits, and a visual flag. The parameterless constructor leaves the defaults, and every property
 * has a public setter.
 */
using System;
using System.Data;

namespace MelvaLio.Model
{
    public class GameSettingModel
    {
        public GameSettingModel()
        { }
        public GameSettingModel(DataRow row)
        {
            if (row["Id"] != null && row["Id"].ToString() != string.Empty)
            {
                Id = int.Parse(row["Id"].ToString());
            }
            if (row["MechaMode"] != null && row["MechaMode"].ToString() != string.Empty)
            {
                // Cast without a range check.
                MechaMode = (MechaModeEnum)(int.Parse(row["MechaMode"].ToString()));
            }
            if (row["CameraLimitX"] != null && row["CameraLimitX"].ToString() != string.Empty)
            {
                string[] arr = row["CameraLimitX"].ToString().Split(',');
                // Only a "min,max" pair with exactly two parts is used, so "-30,45" becomes
                // Vector2(-30, 45). One or three parts leave the limit at (0, 0). float.Parse
                // follows the current culture.
                if (arr.Length == 2)
                {
                    CameraLimitX = new UnityEngine.Vector2(float.Parse(arr[0]), float.Parse(arr[1]));
                }
            }
            if (row["CameraLimitY"] != null && row["CameraLimitY"].ToString() != string.Empty)
            {
                string[] arr = row["CameraLimitY"].ToString().Split(',');
                if (arr.Length == 2)
                {
                    CameraLimitY = new UnityEngine.Vector2(float.Parse(arr[0]), float.Parse(arr[1]));
                }
            }
            if (row["IsUseVisual"] != null && row["IsUseVisual"].ToString() != string.Empty)
            {
                // Only "1", "true" and "True" give true. "TRUE", "yes" or "0" give false, and a
                // blank cell leaves the default false.
                IsUseVisual = row["IsUseVisual"].ToString() == "1" || row["IsUseVisual"].ToString() == "true" || row["IsUseVisual"].ToString() == "True" ? true : false;
            }
        }
        public int Id
        {
            get;
            set;
        }
        public MechaModeEnum MechaMode
        {
            get;
            set;
        }
        public UnityEngine.Vector2 CameraLimitX
        {
            get;
            set;
        }
        public UnityEngine.Vector2 CameraLimitY
        {
            get;
            set;
        }
        public Boolean IsUseVisual
        {
            get;
            set;
        }
    }
}
