/*
 * Data types for the sign-in response. The bean holds the signed flag, the count of signed days
 * and one SignReward per day, each holding reward items.
 */
using System.Collections.Generic;
using UnityEngine;

public enum RewardType {
    IntegralType = 1,
    CouponType = 2,
    GiftType = 3,
    ToyType = 4
}

public enum SignBgImageType {
    signBgImageFourthType = 0,
    signBgImageLastType = 1,
    signBgImageFirstType = 2,
    signBgImageSecondType = 3,
}

public class SignInBean : BaseBean {

        public bool isSigned {
            get;
            set;
        }
        
        public bool succ {
            get;
            set;
        }
        
        /// <summary>
        /// Count of days already signed; SignInCtr increments it and marks that many rewards signed
        /// after a sign-in.
        /// </summary>
        public int days {
            get;
            set;
        }
        
        public List<SignReward> rewardList {
            get;
            set;
        }

}

public class SignReward {

        public string pic {
            get;
            set;
        }

        public List<RewardItem> items {
            get;
            set;
        }

}

public class RewardItem {

        /// <summary>
        /// Plain fields set on the client: signBgType by SignInAdapter and isNextDay by SignInCtr.
        /// </summary>
        public SignBgImageType signBgType;
        public bool isNextDay;

        public string name {
            get;
            set;
        }

        public int amount {
            get;
            set;
        }

        public RewardType rewardType {
            get;
            set;
        }

        public string dayName {
            get;
            set;
        }

        public bool isSigned {
            get;
            set;
        }

}
