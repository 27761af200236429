/*
 * Shows one GSIState value as a single LED cell in a property grid. The state is captured when the
 * object is built. It picks the cell colour, and the name of its enum member becomes the label
 * under the image.
 */
using System;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects.ME;
using torneTec.Visualization.PropertyGrid;
using System.Drawing;

namespace torneTec.PlatformObjects.ME
{
    public class GSIStateLED : ILedDisplay
    {
        /// <summary>
        /// This is fixed at construction, so showing a different state needs a new instance.
        /// </summary>
        GSIState m_ECUState;

        public GSIStateLED(GSIState ECUState)
        {
            m_ECUState = ECUState;
        }

        #region ILedDisplay Members

        public int Count
        {
            get { return 1; }
        }

        public torneTec.Visualization.PropertyGrid.CellAlignment CellAlignment
        {
            get { return CellAlignment.TopMiddle; }
        }

        public torneTec.Visualization.PropertyGrid.ImageTextRelation ImageTextRelation
        {
            get { return ImageTextRelation.ImageAboveText; }
        }

        /// <summary>
        /// The index argument is not used. gsRunOff gives gray, gsConnected gives green, and every
        /// other GSIState value falls through to red.
        /// </summary>
        public System.Drawing.Color GetColor(int index)
        {
            switch (m_ECUState)
            {
                case GSIState.gsRunOff:
                    {
                        return Color.Gray;
                    }
                case GSIState.gsConnected:
                    {
                        return Color.Green;
                    }
            }
            return Color.Red;
        }

        public string GetString(int index)
        {
            // Enum.GetName returns null for a value that matches no defined member, such as an
            // integer cast to GSIState outside its range.
            return Enum.GetName(m_ECUState.GetType(), m_ECUState);
        }

        #endregion
    }
}
