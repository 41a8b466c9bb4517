/*
 * Gathers, in one object created by a static initializer and never replaced, a list of changes per
 * post-processing setting; each system adds its own PostFloatChange entries and sets their values,
 * and nothing here removes them.
 */
using System.Collections.Generic;

namespace EF.Essential.PostSystem
{
    /// <summary>
    /// One value that a system adds to a post-processing setting
    /// </summary>
    public class PostFloatChange
    {
        /// <summary>
        /// A new entry starts at 0, so adding it changes no sum until its value is set.
        /// </summary>
        public float Value = 0f;
    }

    /// <summary>
    /// The post-processing renderer applies the sum of each list to its setting
    /// </summary>
    public class GlobalPostChangeList
    {
        /// <summary>
        /// Host's Status reads every public field as a List&lt;PostFloatChange&gt; and prints its
        /// name less the first three characters, so an added field needs that type and a
        /// three-character prefix.
        /// </summary>
        public List<PostFloatChange> CL_rbcount = new List<PostFloatChange>();
        public List<PostFloatChange> CL_rbdesat = new List<PostFloatChange>();
        public List<PostFloatChange> CL_rbdist = new List<PostFloatChange>();
        public List<PostFloatChange> CL_brightness = new List<PostFloatChange>();
        public List<PostFloatChange> CL_lowhealthenable = new List<PostFloatChange>();
        public List<PostFloatChange> CL_saturation = new List<PostFloatChange>();
        public List<PostFloatChange> CL_tunnelvisionenable = new List<PostFloatChange>();
        public List<PostFloatChange> CL_lsscale = new List<PostFloatChange>();
        public List<PostFloatChange> CL_lscount = new List<PostFloatChange>();
        public List<PostFloatChange> CL_distortstrength = new List<PostFloatChange>();
        public List<PostFloatChange> CL_tremorenable = new List<PostFloatChange>();

        private GlobalPostChangeList()
        {

        }

        private static readonly GlobalPostChangeList Instance = new GlobalPostChangeList();

        public static GlobalPostChangeList GetInstance()
        {
            return Instance;
        }
    }
}
