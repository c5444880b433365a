/*
 * Simulates one 2D wheel with raycast suspension acting on a Rigidbody2D body. Each FixedUpdate
 * casts a ray down the local Y axis and turns the hit distance into a spring-damper load. It then
 * runs several substeps that integrate the tyre's longitudinal deflection and the wheel's spin.
 * The averaged contact force is applied to the body at the hit point, and its opposite to any
 * rigidbody that was hit. Motor, brake and angular-velocity properties feed the spin integration,
 * and the substep count adapts between steps to the oscillation the vibration detector measures in
 * the longitudinal force.
 */
using UnityEngine;
using MiscMath;
using MagicTrols;

namespace SyleVo
{
    /// <summary>
    /// The wheel's own transform sets the suspension axis (local -Y) and the pivot. Body must carry
    /// the Rigidbody2D that receives the forces, and that rigidbody's hits are skipped by the
    /// raycast.
    /// </summary>
    public class FentatixWheel2D : MonoBehaviour
    {
        /// <summary>
        /// Mutable runtime state shared by every method here; InitWheelState zeroes it and
        /// FixedUpdate rewrites most of it each step.
        /// </summary>
        [System.Serializable]
        public class TWheelState
        {
            public bool IsActive = true;

            public Vector2 Position = new Vector2(0.0f, 0.0f);
            public Vector2 SpeedVect = new Vector2(0.0f, 0.0f);
            public Vector2 SpeedVectRB = new Vector2(0.0f, 0.0f);
            public float AdhesionCoef = 0.0f;

            public bool IsInContact = false;
            public bool IsLongSlipping = false;

            public float L = 0.0f;
            public float LA = 0.0f;
            public float LS = 0.0f;
            public float LU = 0.0f;

            public float StiffForce = 0.0f;
            public float DampForce = 0.0f;
            public float UpForce = 0.0f;
            public float UpForce_Floating = 0.0f;
            public float Floating_Weight = 0.0f;

            public float LongAdhesionForce = 0.0f;
            public float LatAdhesionForce = 0.0f;

            public Vector2 LocalForce = new Vector2(0.0f, 0.0f);
            public Vector2 GlobalForce = new Vector2(0.0f, 0.0f);

            public float BrakingMoment = 0.0f;
            public float RelaxationLength = 0.0f;
            public float RelaxationAngle = 0.0f;
            public float Slip = 0.0f;
            public float AngVel = 0.0f;
            public float RadialAngle = 0.0f;
            public float PushMoment = 0.0f;
            public float BackTorque = 0.0f;

            public float LongStifForce = 0.0f;
            public float LongDampForce = 0.0f;
            public float RelLong = 0.0f;
            public float RASpeed = 0.0f;

            public float AdhForceVibPeriod = 0.0f;
            public float AdhForceVibAmplitude = 0.0f;

            public float LongStiffness = 0.0f;
            public float LongDamping = 0.0f;
        }

        /// <summary>
        /// Suspension geometry and wheel constants. LMax bounds the ray length and is the travel
        /// used when nothing is hit, Stiffness acts only on travel below LOffset, and FixedUpdate
        /// floors WheelRadius at 0.001.
        /// </summary>
        [System.Serializable]
        public class TWheelSpecs
        {
            public float LMin = -0.2f;
            public float LMax = 0.2f;
            public float LOffset = 0.0f;
            public float LUp = 0.0f;
            public float Stiffness = 100000.0f;
            public float Damping = 7000.0f;
            public float WheelRadius = 0.35f;
            public float Inertia = 1.0f;
            public float RollingResCoef = 0.01f;
        }

        /// <summary>
        /// Longitudinal tyre constants. UpdateAdhesion multiplies the _Unscalled values by a
        /// load-derived intensity, LongCoef scales the deflection limit, and MaxRLSlip scales the
        /// reported slip before saturation.
        /// </summary>
        [System.Serializable]
        public class TAdhesionSpecs
        {
            public float LongCoef = 1.0f;
            public float LongStiffness_Unscalled = 6.0f;
            public float LongDamping_Unscalled = 0.1f;
            public float LongSlipMultip = 0.95f;
            public float MaxRLSlip = 0.2f;
        }

        /// <summary>
        /// Substep count for the current FixedUpdate; it is truncated from FloatNOS and forced to
        /// at least 1 before the loop.
        /// </summary>
        int NrOfSubsteps = 6;

        /// <summary>
        /// The setter floors the value at 4, so assigning 2 stores 4. FloatNOS relaxes toward this
        /// target while no vibration is detected.
        /// </summary>
        public float baseNrOfSubsteps
        {
            set { BaseNOS = (value < 4.0f) ? 4.0f : value; }
            get { return BaseNOS; }
        }
        float BaseNOS = 8.0f;

        /// <summary>
        /// While the detector reports an amplitude above NOSMaxOKAmplitude with a period below
        /// NOSMinOKPeriod, FloatNOS climbs by NOSRiseCoeff per step, capped at MaxNOS. Otherwise it
        /// closes NOSDropCoeff of its gap to BaseNOS.
        /// </summary>
        float MaxNOS = 50.0f;
        float NOSDropCoeff = 0.01f;
        float NOSRiseCoeff = 2.0f;

        float NOSMaxOKAmplitude = 100.0f;
        float NOSMinOKPeriod = 1.0f;

        float FloatNOS = 4.0f;

        /// <summary>
        /// Set by angularVelocity or rpm: spin is then held at the assigned value rather than
        /// integrated, until motorTorque or brakeTorque is assigned again.
        /// </summary>
        bool ForcedAV = false;

        float ExtraMOI = 0.0f;
        /// <summary>
        /// Inertia plus ExtraMOI, recomputed every FixedUpdate before UpdateAdhesion reads it for
        /// the damping.
        /// </summary>
        float TotalMOI = 1.0f;

        public float extraMomentOfInertia
        { 
            get { return ExtraMOI; }
            set { ExtraMOI = value;  }
        }

        TWheelState St = new TWheelState();
        public TWheelSpecs Sp = new TWheelSpecs();
        public TAdhesionSpecs Adh = new TAdhesionSpecs();

        /// <summary>
        /// Receives the longitudinal stiffness force every substep; its period and amplitude drive
        /// the next UpdateNrOfSubsteps.
        /// </summary>
        VibrationDetector VibDetector = new VibrationDetector();

        /// <summary>
        /// WCS and LCS hold the pose built at the end of FixedUpdate, which GetWorldPose and
        /// GetLocalPose read back.
        /// </summary>
        FentatixCS2D WCS = new FentatixCS2D();
        FentatixCS2D LCS = new FentatixCS2D();

        public Transform Body;
        Rigidbody2D BodysRigid;

        /// <summary>
        /// Holds the nearest valid hit. It is overwritten only when a hit is found, so after
        /// contact is lost it keeps the last one.
        /// </summary>
        RaycastHit2D HitInfo;

        public LayerMask Layer_Mask = -1;

        //Medie glisanta a lui L
        float LAMaxWeight = 3.0f;
        /// <summary>
        /// Grows by LAWeightStep on each AverageL call up to LAMaxWeight, so the average follows L
        /// closely at first and more sluggishly later.
        /// </summary>
        float LAWeight = 0.0f;
        float LAWeightStep = 0.1f;

        /// <summary>
        /// Drive torque; assigning it returns spin to integration by clearing ForcedAV.
        /// </summary>
        public float motorTorque
        {
            set
            {
                St.PushMoment = value;
                ForcedAV = false;
            }
            get
            {
                return St.PushMoment;
            }
        }

        public float brakeTorque
        {
            set
            {
                St.BrakingMoment = value;
                ForcedAV = false;
            }

            get
            {
                return St.BrakingMoment;
            }
        }

        /// <summary>
        /// Assigning a value in rad/s pins the spin. FixedUpdate then reports the ground reaction
        /// through backTorque instead of changing AngVel.
        /// </summary>
        public float angularVelocity
        {
            set
            {
                St.AngVel = value;
                ForcedAV = true;
            }
            get
            {
                return St.AngVel;
            }
        }

        /// <summary>
        /// Converts between rpm and rad/s by pi/30; for example 60 rpm stores 2*pi, about 6.28
        /// rad/s.
        /// </summary>
        public float rpm
        {
            set
            {
                St.AngVel = value * Mathf.PI / 30;
                ForcedAV = true;
            }
            get
            {
                return St.AngVel * 30 / Mathf.PI;
            }
        }

        /// <summary>
        /// Nonzero only while ForcedAV is set and the wheel is in contact; it is taken from the
        /// last substep of the last FixedUpdate.
        /// </summary>
        public float backTorque
        {
            get
            {
                return St.BackTorque;
            }
        }

        public float wheelTravel
        {
            get
            {
                return St.L;
            }
        }

        public bool isGrounded
        {
            get
            {
                return St.IsInContact;
            }
        }

        /// <summary>
        /// Return value is the current contact flag. When it is false, collider, normal and point
        /// still come from the last stored hit, while force, slip and slipping reflect the latest
        /// step.
        /// </summary>
        public bool GetGroundHit(out FentatixWheel2DHit hit)
        {
            
            hit = new FentatixWheel2DHit();
            hit.collider = HitInfo.collider;
            hit.world_force = St.GlobalForce;
            hit.world_normal = HitInfo.normal;
            hit.world_point = HitInfo.point;
            hit.slip = St.Slip;
            hit.is_slipping = St.IsLongSlipping;
            
            return St.IsInContact;
        }


        /// <summary>
        /// Start and Awake both reset state and look up the body's Rigidbody2D. Without a Body,
        /// GetPointVelocity is never used and the body receives no force.
        /// </summary>
        void Start()
        {
            InitWheelState();
            if (Body)
                BodysRigid = Body.GetComponent<Rigidbody2D>();
        }

        void Awake()
        {
            InitWheelState();
            if (Body)
                BodysRigid = Body.GetComponent<Rigidbody2D>();
        }

        /// <summary>
        /// For example, with FloatNOS at 4 and BaseNOS at 8, a calm step adds (8-4)*0.01 = 0.04,
        /// while a vibrating step adds 2. The int cast truncates, so 7.9 runs 7 substeps.
        /// </summary>
        void UpdateNrOfSubsteps()
        {
            if ((St.AdhForceVibAmplitude > NOSMaxOKAmplitude) 
                && (St.AdhForceVibPeriod < NOSMinOKPeriod))
            {
                FloatNOS += NOSRiseCoeff;
                if (FloatNOS > MaxNOS)
                    FloatNOS = MaxNOS;
            }
            else
            {
                FloatNOS -= (FloatNOS - BaseNOS) * NOSDropCoeff;
            }

            NrOfSubsteps = (int)FloatNOS;
        }

        /// <summary>
        /// Derives load-dependent tyre stiffness and damping from a low-pass filtered vertical
        /// force. The filter weight grows by 0.1 per step to 5, so at steady state each step takes
        /// 1/6 of the new UpForce.
        /// </summary>
        void UpdateAdhesion()
        {
            float SW_MIN = 0.1f, SW_MAX = 5.0f;
            float kBaseAdhCoeff, AdhIntensity;

            // dynamic slow response
            St.Floating_Weight += SW_MIN;

            if (St.Floating_Weight > SW_MAX)
                St.Floating_Weight = SW_MAX;

            // cut off spikes due to overbumping
            St.UpForce_Floating = (
                St.UpForce
                + St.Floating_Weight * St.UpForce_Floating
                ) / (1.0f + St.Floating_Weight);

            // For example, a filtered load of 3500 with radius 0.35 gives intensity 10000,
            // stiffness 60000 and damping 1000 times TotalMOI. Magnitudes below 1, including zero
            // load, are raised to 1 so the stiffness the substep loop divides by does not collapse
            // with the load.
            AdhIntensity = St.UpForce_Floating / Sp.WheelRadius;
            if (Mathf.Abs(AdhIntensity) < 1.0f)
                AdhIntensity = 1.0f;

            kBaseAdhCoeff = Adh.LongStiffness_Unscalled * AdhIntensity;
            St.LongStiffness = kBaseAdhCoeff;

            St.LongDamping = Adh.LongDamping_Unscalled * AdhIntensity * TotalMOI;
        }

        /// <summary>
        /// Weighted running average of L, stored in St.LA. It only places the drawn wheel and the
        /// pose frames, not the forces. On the first call the weight is 0.1, so LA = (L +
        /// 0.1*LA)/1.1.
        /// </summary>
        float AverageL(float value)
        {
            LAWeight += LAWeightStep;
            if (LAWeight > LAMaxWeight)
                LAWeight = LAMaxWeight;

            St.LA = (value + LAWeight * St.LA) / (1.0f + LAWeight);
            return St.LA;
        }

        /// <summary>
        /// Maps a fraction 0..1 onto a quadratic curve from 0 to 1 whose initial slope depends on
        /// start_point. For start_point 0.1 and x 0.5: (0.5*0.9+0.1)^2 = 0.3025, minus 0.01,
        /// divided by 0.99, gives about 0.295. Outside 0 &lt;= start_point &lt; 1 it returns 1, so
        /// the full force applies.
        /// </summary>
        float BendStiffness(float start_point, float relative_x)
        {
            if (start_point >= 0.0f && start_point < 1.0f)
            {
                float nom = Mathf.Pow(relative_x * (1.0f - start_point) + start_point, 2.0f);
                nom -= start_point * start_point;

                float denom = 1.0f - Mathf.Pow(start_point, 2);

                return nom / denom;
            }
            else
                return 1.0f;
        }

        /// <summary>
        /// fScale is the sign of the lossy x scale. It flips the longitudinal axis for mirrored
        /// wheels, both when the patch velocity is read and when the force is applied, so the two
        /// stay consistent.
        /// </summary>
        void FixedUpdate()
        {
            UpdateNrOfSubsteps();
            Vector3 vScale = transform.lossyScale;
            float fScale = Mathf.Sign(vScale.x);

            FentatixCS2D LocalForceCS = new FentatixCS2D();

            // protection
            if (Sp.WheelRadius < 0.001f)
                Sp.WheelRadius = 0.001f;

            // TotalMOI divides every angular acceleration below, so it is floored just above zero.
            TotalMOI = Sp.Inertia + ExtraMOI;

            if (TotalMOI < 0.00001f)
                TotalMOI = 0.00001f;

            // Control no.1 - determina L [SUSPENSION CUT-OFF OFF]

            float BigRadiusL = Sp.LUp + Sp.WheelRadius;
            // The ray starts LUp plus one radius above the pivot along local Y and reaches one
            // radius plus LMax below it, so any hit yields travel no greater than LMax.
            Vector2 RaycastCenter = new Vector2(0.0f, BigRadiusL);
            Vector2 RayOrigin = transform.TransformPoint(RaycastCenter);
            Vector2 RayDirection = transform.TransformDirection(new Vector2(0, -1));

            float RayMaxLen = BigRadiusL + Sp.WheelRadius + Sp.LMax;

            // MAIN RAYCAST

            RaycastHit2D[] rayHits = Physics2D.RaycastAll(RayOrigin, RayDirection, RayMaxLen, Layer_Mask);
            int rayResultIndx = -1;
            float rayHitMinDist = float.MaxValue;

            // Keeps the nearest hit whose rigidbody is not the wheel's own body, so the chassis
            // colliders do not stop the ray.
            for (int i = 0; i < rayHits.Length; i++)
                if ((rayHits[i].rigidbody != BodysRigid) && rayHitMinDist > rayHits[i].distance)
                {
                    rayHitMinDist = rayHits[i].distance;
                    rayResultIndx = i;
                }

            float oldL;
            if (rayResultIndx >= 0)
            {
                HitInfo = rayHits[rayResultIndx];

                oldL = St.L;
                // Travel is measured down local Y from the pivot, where the wheel centre sits at
                // (0, -L). L = 0 means the ground is one radius below the pivot, and negative L
                // means the wheel is pushed above it.
                St.L = HitInfo.distance - BigRadiusL - Sp.WheelRadius;
                // Travel rate over the fixed step. A step without contact leaves L at LMax, so the
                // first contact step measures its change from LMax.
                St.LS = (St.L - oldL) / Time.fixedDeltaTime;
                St.IsInContact = true;

                // The spring pushes only while L is below LOffset; for example L = -0.05 with the
                // default stiffness gives 5000. Damping may subtract, but the total is floored at
                // zero so the ground never pulls the wheel down.
                St.StiffForce = -(St.L - Sp.LOffset) * Sp.Stiffness;
                if (St.StiffForce < 0.0f)
                    St.StiffForce = 0.0f;
                St.DampForce = -Sp.Damping * St.LS;
                St.UpForce = St.StiffForce + St.DampForce;
                if (St.UpForce < 0.0f)
                    St.UpForce = 0.0f;

                // Grip comes from the collider's physics material friction and defaults to 1 when
                // the collider has no material.
                St.AdhesionCoef = (HitInfo.collider.sharedMaterial == null) ? 1.0f : HitInfo.collider.sharedMaterial.friction;
            }
            else
            {
                // With no hit the wheel hangs at full travel with zero load and zero grip.
                St.L = Sp.LMax;
                St.IsInContact = false;

                St.LS = 0.0f;

                St.StiffForce = 0.0f;
                St.DampForce = 0.0f;
                St.UpForce = 0.0f;

                St.AdhesionCoef = 0.0f;
            }

            St.LA = AverageL(St.L);

            UpdateAdhesion();

            // Linear forces
            float fx = 0.0f, fy = 0.0f, long_const;
            float wheelslip, long_spd;

            Vector2 Patch2BodyV = new Vector2(0, 0);

            if (St.IsInContact)
            {
                St.Position = transform.TransformPoint(new Vector2(0.0f, -St.L));

                if (BodysRigid != null)
                {
                    St.SpeedVect = BodysRigid.GetPointVelocity(HitInfo.point);
                }
                else
                {
                    St.SpeedVect = Vector2.zero;
                }

                Vector2 relative_speed = new Vector2(0.0f, 0.0f);

                if (HitInfo.rigidbody != null)
                {
                    relative_speed = HitInfo.rigidbody.GetPointVelocity(HitInfo.point);
                }

                // Body velocity at the contact point minus the hit body's velocity there, so slip
                // is measured against a moving ground.
                relative_speed = St.SpeedVect - relative_speed;

                LocalForceCS.SetPosition(HitInfo.point);
                // Contact frame whose Y follows the surface normal. The x component of the
                // relative velocity in this frame is the along-ground speed used for slip.
                LocalForceCS.SetOrientationY(HitInfo.normal);

                Patch2BodyV = LocalForceCS.VectorFromGlobalToLocal(relative_speed);
                Patch2BodyV.Set(Patch2BodyV.x * fScale, Patch2BodyV.y);

                fx = 0.0f;
            }
            else
            {
                fy = 0.0f;
            }

            // calculate substep length

            float SubStep = Time.fixedDeltaTime;

            // Spreads the fixed step over the substeps; a count below 1 becomes a single substep
            // covering the whole step.
            if (NrOfSubsteps >= 1)
            {
                SubStep /= NrOfSubsteps;
            }
            else
            {
                NrOfSubsteps = 1;
            }

            // the test tracking variables
            wheelslip = 0.0f; long_spd = 0.0f; long_const = 0.0f;

            Vector2 PatchForce = new Vector2(0.0f, 0.0f);
            
            // substeps loop
            for (uint i = 0; i < NrOfSubsteps; ++i)
            {
                // Each substep reuses the load and patch velocity computed above; only deflection,
                // spin and angle evolve. AH is the friction cap on the longitudinal force.
                float AH;

                if (St.IsInContact)
                {
                    AH = St.AdhesionCoef * Mathf.Abs(St.UpForce_Floating);

                    long_spd = St.AngVel * Sp.WheelRadius;

                    Vector2 ax = Vector2.right;

                    long_const = Vector2.Dot(ax, Patch2BodyV);
                    // Slip speed is the ground-relative patch speed minus the rim speed.
                    // Integrating it gives the tyre deflection RelaxationLength, which carries
                    // over between fixed steps.
                    wheelslip = long_const - long_spd;
                    St.RelaxationLength += wheelslip * SubStep;

                    // Deflection at which the tyre breaks loose. Because LongStiffness is
                    // LongStiffness_Unscalled times load over radius at normal loads, this reduces
                    // to AdhesionCoef*LongCoef*radius/6 with the defaults. For example 1*1*0.35/6
                    // is about 0.058, independent of load.
                    long_const = St.AdhesionCoef * Adh.LongCoef * Mathf.Abs(St.UpForce_Floating) / St.LongStiffness;
                    
                    // Reported slip is the deflection over the limit times -MaxRLSlip, so it nears
                    // ±MaxRLSlip just before saturation and jumps to ±1 once the tyre slides. A
                    // near-zero limit instead gives a tiny signed value to avoid dividing by zero.
                    St.Slip = (Mathf.Abs(long_const) > 0.00001f) ?
                        (-1.0f * Adh.MaxRLSlip * St.RelaxationLength / long_const) :
                        (-1.0f * Mathf.Sign(St.RelaxationLength) * 0.00001f);
                    St.IsLongSlipping = false;

                    // Deflection past the limit is clipped there and the wheel is flagged as
                    // slipping. wheelslip is zeroed so that no slip-speed damping is applied while
                    // sliding.
                    if (St.RelaxationLength > long_const)
                    {
                        St.RelaxationLength = long_const;
                        wheelslip = 0.0f;

                        St.IsLongSlipping = true;
                        St.Slip = -1.0f;
                    }

                    if (St.RelaxationLength < -long_const)
                    {
                        St.RelaxationLength = -long_const;
                        wheelslip = 0.0f;

                        St.IsLongSlipping = true;
                        St.Slip = 1.0f;
                    }

                    // Fraction of the limit in use, brought into 0..1 by the abs and clamp below;
                    // BendStiffness shapes the stiffness force from it.
                    St.RelLong = (Mathf.Abs(long_const) > 0.00001f) ? (St.RelaxationLength / long_const) : (0.00001f);

                    if (St.RelLong < 0.0f)
                        St.RelLong *= -1.0f;

                    if (St.RelLong > 1.0f || St.IsLongSlipping)
                        St.RelLong = 1.0f;

                    // long_const times LongStiffness equals AdhesionCoef*LongCoef*load. The force
                    // therefore rises from 0 to that level as the fraction goes from 0 to 1, and
                    // it opposes the deflection's sign.
                    St.LongStifForce =
                        (-Mathf.Sign(St.RelaxationLength) * long_const * St.LongStiffness)
                        * BendStiffness(0.1f, Mathf.Abs(St.RelLong));

                    St.LongDampForce = -wheelslip * St.LongDamping;

                    if (St.IsLongSlipping)
                        St.LongDampForce = 0.0f;

                    // Each sample is time-stamped inside the fixed step, so the detector sees
                    // evenly spaced substep values.
                    VibDetector.InputValue(Time.fixedTime + i * SubStep, St.LongStifForce);

                    St.AdhForceVibPeriod = VibDetector.GetPeriod();
                    St.AdhForceVibAmplitude = VibDetector.GetAmplitude();

                    // Stiffness plus damping, capped at ±AH.
                    fx = Mathf.Clamp((St.LongStifForce + St.LongDampForce), -AH, AH);
                    St.LongAdhesionForce = fx;
                    St.LatAdhesionForce = fy;
                }
                else
                {
                    St.LongAdhesionForce = 0.0f;
                    St.LatAdhesionForce = 0.0f;
                }

                // Free spin: the drive torque minus the ground reaction works against brake plus
                // rolling resistance. The checks below let those resisting torques stop the wheel
                // but never reverse it.
                if (!ForcedAV)
                {
                    // braking + rolling resistance torques
                    float NegBrake;
                    float PushBrake;
                    float M_AngVel;
                    float MinVis = 0.000001f;

                    float RollingResTorque = 0.0f;

                    if (St.IsInContact)
                    {
                        // Rolling resistance scales with radius and suspension load; for example
                        // 0.35*3000*0.01 gives 10.5.
                        RollingResTorque = Sp.WheelRadius * St.UpForce * Sp.RollingResCoef;
                    }

                    NegBrake = St.BrakingMoment + RollingResTorque;
                    PushBrake = St.PushMoment - St.LongAdhesionForce * Sp.WheelRadius;

                    // A nearly still wheel whose net drive cannot beat the resistance stays at
                    // rest.
                    if (Mathf.Abs(St.AngVel) < MinVis && Mathf.Abs(PushBrake) < Mathf.Abs(NegBrake))
                    {
                        St.AngVel = 0.0f;
                        M_AngVel = 0.0f;
                    }
                    else
                    {
                        // Brake and rolling resistance always oppose the current spin direction,
                        // or the drive when the wheel is at rest.
                        NegBrake *= -1.0f * Mathf.Sign((St.AngVel != 0.0f) ? St.AngVel : PushBrake);
                        M_AngVel = (NegBrake + PushBrake) / (TotalMOI);

                        // If this substep would reverse the spin, a drive weaker than the
                        // resistance stops the wheel at exactly 0. A stronger drive is instead
                        // opposed by the full resistance, so the wheel decelerates through zero
                        // under the drive's net torque.
                        float NewAngVel = St.AngVel + M_AngVel * SubStep;
                        if (NewAngVel * St.AngVel < 0.0f)
                        {
                            if (Mathf.Abs(PushBrake) < Mathf.Abs(NegBrake))
                            {
                                St.AngVel = 0.0f;
                                M_AngVel = 0.0f;
                            }
                            else
                            {
                                M_AngVel = (PushBrake - 1.0f * Mathf.Sign(PushBrake) * Mathf.Abs(NegBrake)) / (TotalMOI);
                            }
                        }
                    }

                    St.AngVel += M_AngVel * SubStep;

                    St.BackTorque = 0.0f;
                }
                else
                {
                    // Pinned spin: the reported torque is the one the longitudinal ground force
                    // applies about the axle, and AngVel is left as assigned.
                    St.BackTorque = (St.IsInContact) ?
                        (-St.LongAdhesionForce * Sp.WheelRadius) : (0.0f);
                }

                // Visual rotation in degrees, brought back into range by one 360 step per substep.
                St.RadialAngle += SubStep * St.AngVel * VtConstants.RAD_TO_DEG;

                if (St.RadialAngle > 360.0f)
                    St.RadialAngle -= 360.0f;

                if (St.RadialAngle < 0.0f)
                    St.RadialAngle += 360.0f;

                // fail safe
                if (St.AngVel > 1000.0f)
                    St.AngVel = 1000.0f;

                if (St.AngVel < -1000.0f)
                    St.AngVel = -1000.0f;

                // Sums the substep forces in the contact frame. The vertical part is the same
                // UpForce in every substep, so the later average leaves it unchanged.
                PatchForce += St.LongAdhesionForce * Vector2.right + St.UpForce * Vector2.up;
            }

            // The local pose uses the averaged travel and the negated radial angle. WCS is rebuilt
            // from the transform's axes and position each step before LCS is added to it.
            LCS.SetPosition(0.0f, -St.LA);
            LCS.SetOrientationDeg(-St.RadialAngle);

            WCS.Set(transform.right, transform.up, transform.position);
            WCS.AddCS(LCS);

            if (St.IsInContact)
            {
                // Averages the substep sum, mirrors x by fScale, converts the result from the
                // contact frame to world space and applies it at the hit point.
                St.LocalForce = PatchForce / NrOfSubsteps;

                if (BodysRigid)
                {
                    Vector2 rawForce = new Vector2(St.LocalForce.x * fScale, St.LocalForce.y);
                    St.GlobalForce = LocalForceCS.VectorFromLocalToGlobal(rawForce);
                    BodysRigid.AddForceAtPosition(St.GlobalForce, HitInfo.point);
                }
                else
                {
                    St.GlobalForce = Vector2.zero;
                }

                if (HitInfo.collider != null)
                {
                    Rigidbody2D hitsRigid = HitInfo.rigidbody;
                    if (hitsRigid != null)
                    {
                        // Equal and opposite force on the hit collider's rigidbody; it is zero
                        // when the wheel has no body, since GlobalForce is then zero.
                        hitsRigid.AddForceAtPosition(-1.0f * St.GlobalForce, HitInfo.point);
                    }
                }
            }
        }

        /// <summary>
        /// Editor drawing: a green circle at the averaged wheel centre, and a blue line with end
        /// dots spanning travel from LMin to LMax.
        /// </summary>
        void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(transform.TransformPoint(new Vector2(0, -St.LA)), Sp.WheelRadius);

            Gizmos.color = Color.blue;
            Gizmos.DrawLine(transform.TransformPoint(new Vector2(0, -Sp.LMax)), transform.TransformPoint(new Vector2(0, -Sp.LMin)));
            Gizmos.DrawSphere(transform.TransformPoint(new Vector2(0, -Sp.LMax)), 0.05f);
            Gizmos.DrawSphere(transform.TransformPoint(new Vector2(0, -Sp.LMin)), 0.05f);
        }

        /// <summary>
        /// Zeros the runtime state; Awake and Start both call it.
        /// </summary>
        void InitWheelState()
        {
            St.IsActive = true;

            St.Position.Set(0.0f, 0.0f);
            St.SpeedVect.Set(0.0f, 0.0f);
            St.AdhesionCoef = 0.0f;

            St.IsInContact = false;
            St.IsLongSlipping = false;

            St.L = 0.0f;
            St.LA = 0.0f;
            St.LS = 0.0f;
            St.LU = 0.0f;

            St.StiffForce = 0.0f;
            St.DampForce = 0.0f;
            St.UpForce = 0.0f;

            St.Floating_Weight = 0.0f;

            St.LongAdhesionForce = 0.0f;
            St.LatAdhesionForce = 0.0f;

            St.BrakingMoment = 0.0f;
            St.RelaxationLength = 0.0f;
            St.RelaxationAngle = 0.0f;
            St.Slip = 0.0f;
            St.AngVel = 0.0f;
            St.RadialAngle = 0.0f;
            St.PushMoment = 0.0f;
            St.BackTorque = 0.0f;

            St.LongStifForce = 0.0f;
            St.LongDampForce = 0.0f;
            St.RelLong = 0.0f;
            St.RASpeed = 0.0f;

            St.AdhForceVibPeriod = 0.0f;
            St.AdhForceVibAmplitude = 0.0f;

            St.LongStiffness = 0.0f;
            St.LongDamping = 0.0f;
        }

        /// <summary>
        /// Returns the pose stored in WCS by the last FixedUpdate.
        /// </summary>
        public void GetWorldPose(out Vector2 pos, out float deg_angle)
        {
            pos = WCS.GetPosition();
            deg_angle = WCS.GetOrientationDeg();
        }

        public void GetLocalPose(out Vector2 pos, out float deg_angle)
        {
            pos = LCS.GetPosition();
            deg_angle = LCS.GetOrientationDeg();
        }
    }


    /// <summary>
    /// Plain data filled by GetGroundHit; world_force is the world-space force last applied to the
    /// body.
    /// </summary>
    public class FentatixWheel2DHit
    {
        // has some general data from ground hit that
        // has not been processed by wheel collider

        public Collider2D collider;
        public Vector2 world_force;
        public Vector2 world_normal;
        public Vector2 world_point;

        public float slip;
        public bool is_slipping = false;
    }
}
