/*
 * Declares a result that exposes its status, and a callback that receives such results.
 */
using UnityEngine;

/*! \cond PRIVATE */
namespace Com.Google.Android.Gms.Common.Api {
	public interface Result {
		Status getStatus();
	}

}

namespace Com.Google.Android.Gms.Common.Api {
	public interface ResultCallback<R> where R : Result {
		void onResult(R arg_Result_1);
	}

}

/*! \endcond */
